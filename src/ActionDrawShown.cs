/*
 * An action that fills a UI card with its match data and draws it face up for a player. Attached
 * child actions then run one per DoAction call, each returning its own delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionDrawShown : IAction
{
	const int iActionCode = 81;
	MatchUICard iCard;
	MatchCard iCardData;
	int iPlayerId;
	float iTime;
	List<IAction> iActList;

	int iStepCount;

	public ActionDrawShown(MatchUICard card, int player_id, MatchCard c_data, float t)
	{
		iActList = new List<IAction>();
		iCard = card;
		iCardData = c_data;
		iTime = t;
		iPlayerId = player_id;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		float del_time = iTime;
		// The first call draws the card. Each later call pops the oldest child, so the children
		// run in the order they were added.
		if(iStepCount > iActList.Count)
		{
			iCard.InitCard(iCardData);
			match_ui.DrawCardShown(iPlayerId,iCard);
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
