/*
 * Queued one-step action that adds a token to a target in the match UI, forwarding the effect set
 * and step given at construction.
 */
using UnityEngine;

public class ActionTokenAdded : IAction
{
    /// <summary>
    /// Masks to 0x1A0 under 0x0FFFFFF0, a different group from the removal and clear actions at
    /// 0x1B0.
    /// </summary>
    private const int iActionCode = 0x1A1; //0001 1010 0001
    private int iTgt;
    private int iToken;
    private int iEffSet;
    private int iStep;
    private float iTime;
    private int iStepCount;

    public ActionTokenAdded(int tgt, int token, int eff_set, int step, float t)
    {
        iTgt = tgt;
        iTime = t;
        iToken = token;
        iEffSet = eff_set;
        iStep = step;
        iStepCount = 1;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step = 0)
    {
        // Uses the step stored at construction; the step argument of DoAction is not read.
        match_ui.AddToken(iTgt, iToken, iEffSet, iStep);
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

    public bool CheckTokenAdded(int tgt, int token, int eff_set)
    {
        return false;
    }

    public void InstanceAction()
    {
    }
}
