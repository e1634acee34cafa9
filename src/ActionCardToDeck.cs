/*
 * An action that sends a UI card back to a player's deck and then plays any attached child
 * actions, running one step per DoAction call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionCardToDeck : IAction
{
	const int iActionCode = 98;
	MatchUICard iCard;
	int iPlayerId;
	float iTime;
	List<IAction> iActList;

	int iStepCount; 

	public ActionCardToDeck(MatchUICard card, int player_id,float t)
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
		// The card only moves while the steps left outnumber the queued children, which happens on
		// the first call only. Example: with one child, iStepCount is 2, so call one moves the
		// card (2 > 1) and call two runs the child (1 > 1 is false).
		if(iStepCount > iActList.Count)
		{
			match_ui.CardToDeck(iCard,iPlayerId);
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
		// The delay can only be lowered; a larger t leaves it unchanged.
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
