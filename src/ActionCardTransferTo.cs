/*
 * An action that transfers a card to a target position for a player and returns its delay,
 * extended by the UI's own delay.
 */
using UnityEngine;

public class ActionCardTransferTo : IAction
{
	const int iActionCode = 146;
	int iCardId;
	int iPlayerId;
	int iTgtPos;
	float iTime;
	
	public ActionCardTransferTo(int card_id,int p_id, int pos, float t)
	{
		iPlayerId = p_id;
		iCardId = card_id;
		iTgtPos = pos;
		iTime = t;
	}
	
	public int GetAction()
	{
		return iActionCode;
	}
	
	public float DoAction(MatchUIMain match_ui,int step)
	{
		float del_time = match_ui.CardTransfer(iCardId,iPlayerId,iTgtPos);
		// Only a positive UI delay is added. It builds up in iTime, so a repeated call returns a
		// growing total.
		if(del_time > 0)
		{
			iTime += del_time;
		}
		return iTime;
	}
	
	public void AddAction(IAction act)
	{
		
	}
	
	public void SetTime(float t)
	{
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
