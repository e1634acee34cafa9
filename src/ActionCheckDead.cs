/*
 * An action that passes an array of card ids to the match UI's dead-card check and then waits a
 * delay. SetTime can only lower that delay.
 */
using UnityEngine;

public class ActionCheckDead : IAction
{
	const int iActionCode = 8449;
	int[] iCardIds;
	int iPlayerId;
	float iTime;

	public ActionCheckDead(int[] card_ids, float t)
	{
		iCardIds = card_ids;
		iTime = t;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui,int step)
	{
		match_ui.CheackDeadCards(iCardIds);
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
