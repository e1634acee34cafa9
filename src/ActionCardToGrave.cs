/*
 * An action that moves a card into a player's grave at a given position. Its delay is the fixed
 * time plus whatever extra delay the UI's move returns.
 */
using UnityEngine;

public class ActionCardToGrave : IAction
{
	const int iActionCode = 273;
	int iCardId;
	int iPlayerId;
	float iTime;
	int iPos;

	public ActionCardToGrave(int card_id, int p_id, float t,int pos)
	{
		iPlayerId = p_id;
		iCardId = card_id;
		iTime = t;
		iPos = pos;
	}

	public int GetAction()
	{
		return iActionCode;
	}
	
	public float DoAction(MatchUIMain match_ui,int step)
	{
		float del_time = match_ui.CardToGrave(iPlayerId,iCardId, iPos);
		return iTime + del_time;
	}

	public void AddAction(IAction act)
	{

	}
	
	public void SetTime(float t)
	{
		// The delay can only shrink here, never grow.
		if(iTime > t)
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
