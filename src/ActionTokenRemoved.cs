/*
 * Queued one-step action that removes one token from a target in the match UI, then waits its
 * stored time.
 */
using UnityEngine;

public class ActionTokenRemoved : IAction
{
    private const int iActionCode = 0x1B1; //0001 1011 0001
    private int iTgt;
    private int iToken;
    private float iTime;
    private int iStepCount;

    public ActionTokenRemoved(int tgt, int token, float t)
    {
        iTgt = tgt;
        iTime = t;
        iToken = token;
        iStepCount = 1;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step = 0)
    {
        // The token id is passed together with the target, so only that token is named in the
        // call.
        match_ui.RemoveToken(iTgt, iToken);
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
        return iStepCount;
    }

    public void InstanceAction()
    {
    }
}
