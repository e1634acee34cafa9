/*
 * An action that shows a card drawn by another player and then plays attached child actions. It
 * runs one step per DoAction call and counts the steps left in iStepCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionDrawOtherCard : IAction
{
	const int iActionCode = 83;
	int iPlayerId;
	MatchUICard iCard;
	float iTime;
	List<IAction> iActList;

	int iStepCount;

	public ActionDrawOtherCard(int player_id, MatchUICard card, float t)
	{
		iActList = new List<IAction>();
		iPlayerId = player_id;
		iCard = card;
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
		// Only the first call draws, because only then do the steps left exceed the children
		// queued. Example: with two children, the steps go 3, 2, 1, giving the draw, child one,
		// then child two, each call returning that step's delay.
		if(iStepCount > iActList.Count)
		{
			match_ui.DrawOtherCard(iPlayerId,iCard);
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

	public void SetTime(float t)
	{
		if(iTime > t)
		{
			iTime = t;
		}
	}

	public void AddAction(IAction act)
	{
		iActList.Add(act);
		iStepCount ++;
	}

	public int GetStepCount()
	{
		return iStepCount;
	}

	public void InstanceAction()
	{

	}
}
