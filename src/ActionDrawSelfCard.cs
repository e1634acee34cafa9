/*
 * An action that fills a UI card with its match data and draws it into the local player's hand.
 * Attached child actions then run, one per later DoAction call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionDrawSelfCard : IAction
{
	const int iActionCode = 82;
	MatchUICard iCard;
	MatchCard iCardData;
	int iPlayerId;
	float iTime;
	List<IAction> iActList;

	int iStepCount;
	
	public ActionDrawSelfCard(MatchUICard card, int player_id, MatchCard c_data, float t)
	{
		iActList = new List<IAction>();
		iCard = card;
		iCardData = c_data;
		iPlayerId = player_id;
		iTime = t;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		float del_time = iTime;
		// The step count starts one above the child count, so this branch is taken on the first
		// call alone.
		if(iStepCount > iActList.Count)
		{
			// The data is set just before the draw, so the card shows its contents when it
			// arrives.
			iCard.InitCard(iCardData);
			match_ui.DrawSelfCard(iPlayerId,iCard);
		}
		else if(iActList.Count > 0)
		{
			IAction act = iActList[0];
			iActList.RemoveAt(0);
			del_time = act.DoAction(match_ui,0);
		}
		iStepCount --;
		return del_time;
	}

	public void AddAction(IAction act)
	{
		// Each attached child is one more DoAction call the caller must make.
		iActList.Add(act);
		iStepCount ++;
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
		return iStepCount;
	}

	public void InstanceAction()
	{

	}
}
