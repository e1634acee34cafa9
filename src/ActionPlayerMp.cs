/*
 * Queued one-step action that pushes one player's current and maximum MP to the match UI, then
 * holds the queue for its stored wait.
 */
using UnityEngine;

public class ActionPlayerMp : IAction
{
    private const int iActionCode = 0xB1;
    private int iPlayer;
    private float iTime;
    private int iMp;
    private int iMpMax;
    private int iStepCount; // need to do once, or every step

    public ActionPlayerMp(int player, int mp, int mpmax, float t)
    {
        iPlayer = player;
        iMp = mp;
        iMpMax = mpmax;
        iTime = t;
        iStepCount = 1;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    /// <summary>
    /// Returns the player id; ActionManager.FindLastStateMp compares it with the id it is given.
    /// </summary>
    public int GetCardId()
    {
        return iPlayer;
    }

    public float DoAction(MatchUIMain match_ui, int step = 0)
    {
        match_ui.SetPlayerMp(iPlayer, iMp, iMpMax);
        return iTime;
    }

    public void AddAction(IAction act)
    {

    }

    /// <summary>
    /// Only ever shortens the wait; a larger t is ignored.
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
