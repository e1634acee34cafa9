/*
 * Queued one-step action that tells the match UI a trap card starts, passing the card id and the
 * is_turn flag, then holds the queue for its stored wait.
 */
using UnityEngine;

public class ActionTrapStart : IAction
{
    private const int iActionCode = 0x161; //0001 0110 0001
    private int iCardId;
    private bool iIsTurn;
    private float iTime;

    public ActionTrapStart(int card_id, bool is_turn, float t)
    {
        iCardId = card_id;
        iIsTurn = is_turn;
        iTime = t;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step)
    {
        match_ui.TrapStart(iCardId, iIsTurn);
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

    /// <summary>
    /// Fixed at one step, so ActionManager moves on after a single DoAction.
    /// </summary>
    public int GetStepCount()
    {
        return 1;
    }

    public void InstanceAction()
    {
    }
}
