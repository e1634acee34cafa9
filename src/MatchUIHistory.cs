using UnityEngine;

public class MatchUIHistory : MonoBehaviour {
    /// <summary>
    /// Kind codes 0 to 3. The component itself has no behaviour.
    /// </summary>
    public const int I_HIS_CAST = 0;
    public const int I_HIS_ATTK = 1;
    public const int I_HIS_ACT = 2;
    public const int I_HIS_TRIG = 3;
    int iResignLine = 0;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }
}
