using UnityEngine;

/// <summary>
/// Lays out the cards parented to its transform. Cards call ReGrid whenever they join or leave.
/// </summary>
public abstract class BaseMatchUIGrid : MonoBehaviour
{
    public abstract void ReGrid(int flag = 0);
}
