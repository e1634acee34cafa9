/*
 * Queued one-step action that sets or unsets a creature's defence state in the match UI, then
 * waits its stored time.
 */
using UnityEngine;

public class ActionSetCardDefence : IAction
{
    private const int iActionCode = 0x0F2; //0000  1111  0010
    private int iCard;
    private bool iDefence;
    private int iStepCount;
    private float iTime;

    public ActionSetCardDefence(int card, bool is_d, float t)
    {
        iCard = card;
        iDefence = is_d;
        iTime = t;
        iStepCount = 1;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step = 0)
    {
        match_ui.SetCeatureDefence(iCard, iDefence);
        return iTime;
    }

    public void AddAction(IAction act)
    {
    }

    /// <summary>
    /// Only lowers the wait; a larger t leaves it unchanged.
    /// </summary>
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
