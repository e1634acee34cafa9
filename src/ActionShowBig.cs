/*
 * Queued one-step action that activates a GameObject and shows a coloured string on its
 * MatchUIBigText component.
 */
using UnityEngine;

public class ActionShowBig : IAction
{
    private const int iActionCode = 0x1002; //0001 0000 0000 0010
    private GameObject iObject;
    private string iShown;
    private Color iColor;
    private float iTime;

    public ActionShowBig(GameObject obj, string str, Color c, float t = 1f)
    {
        iColor = c;
        iObject = obj;
        iShown = str;
        iTime = t;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step)
    {
        // The object is activated before its MatchUIBigText component is used.
        match_ui.SetObjOctive(iObject, true);
        iObject.GetComponent<MatchUIBigText>().ShowText(iShown, iColor);

        return iTime;
    }

    public void AddAction(IAction act)
    {

    }

    public void SetTime(float t)
    {
        if (iTime > t)
        {
            iTime = t;
        }
    }

    public int GetStepCount()
    {
        return 1;
    }

    public void InstanceAction()
    {
    }
}
