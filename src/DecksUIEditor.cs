/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class DecksUIEditor : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
