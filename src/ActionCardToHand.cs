/*
 * An action that moves a card, by id, into a player's hand and then plays any attached child
 * actions, running one per later DoAction call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionCardToHand : IAction
{
	const int iActionCode = 105;
	int iCard;
	int iPlayerId;
	float iTime;
	List<IAction> iActList;
	
	int iStepCount; 
	
	public ActionCardToHand(int card, int player_id,float t)
	{
		iActList = new List<IAction>();
		iCard = card;
		iPlayerId = player_id;
		iTime = t;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui,int step = 0)
	{
		float del_time = iTime;
		// The first call moves the card. Each later call pops the oldest child and returns that
		// child's delay in place of iTime.
		if(iStepCount > iActList.Count)
		{
			match_ui.CardToHand(iCard,iPlayerId);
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
		// Each child adds a step, so GetStepCount tells the caller how many DoAction calls remain.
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
