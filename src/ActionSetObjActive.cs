/*
 * Queued one-step action that shows or hides a GameObject through MatchUIMain.SetObjOctive.
 */
using UnityEngine;

public class ActionSetObjActive : IAction
{
    private const int iActionCode = 0x1001; //0001 0000 0000 0001
    private GameObject iObject;
    private bool iIsShown;
    private float iTime;

    public ActionSetObjActive(GameObject obj, bool is_act, float t = 0.1f)
    {
        iObject = obj;
        iIsShown = is_act;
        iTime = 0.1f;
    }

    /// <summary>
    /// Under AddActionToLast's 0x0FFFFFF0 mask this code becomes 0x1000, the same group as
    /// ActionShowBig's 0x1002.
    /// </summary>
    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step)
    {
        match_ui.SetObjOctive(iObject, iIsShown);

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
