/*
 * Queued one-step action that clears a card's tokens in the match UI and then reapplies the stored
 * card data.
 */
using UnityEngine;

public class ActionResetCard : IAction
{
	private const int iActionCode = 0x103; //0001 0000 0011
	private int iMatchId;
	private MatchCard iCardData;
	private float iTime;

	public ActionResetCard(int match_id, MatchCard c_data, float t)
	{
		iMatchId = match_id;
        iCardData = c_data;
		iTime = t;
	}
	
	public int GetAction()
	{
		return iActionCode;
	}

    public float DoAction(MatchUIMain match_ui, int step = 0)
    {
        float wt = iTime;
        // Tokens are cleared before the data is set, and -1 is passed as SetCardData's first
        // argument.
        match_ui.ClearToken(iMatchId);
        match_ui.SetCardData(-1, iCardData);
        return wt;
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
