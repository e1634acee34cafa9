/*
 * Queued one-step action that clears a target's tokens in the match UI, then waits its stored
 * time.
 */
using UnityEngine;

public class ActionTokenClear : IAction
{
    private const int iActionCode = 0x1B2; //0001 1011 0010
    private int iTgt;
    private float iTime;
    private int iStepCount;

    public ActionTokenClear(int tgt, float t)
    {
        iTgt = tgt;
        iTime = t;
        iStepCount = 1;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step = 0)
    {
        // Passes only the target to ClearToken, with no token id, unlike ActionTokenRemoved.
        match_ui.ClearToken(iTgt);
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
