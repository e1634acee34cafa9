/*
 * Each frame, writes coutnterTrans's child count into the label. It takes the label from this
 * object when none is assigned and does nothing while either reference is missing.
 */
using UnityEngine;

public class MatchUIConter : MonoBehaviour {
    public UILabel lblNum;
    public Transform coutnterTrans;

    void Update () {
        if ( lblNum == null )
        {
            lblNum = GetComponent<UILabel>();
        }
        if ( lblNum == null || coutnterTrans == null)
        {
            return;
        }
        lblNum.text = coutnterTrans.childCount.ToString();
    }
}
