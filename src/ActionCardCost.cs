/*
 * An action that sets one card's shown cost on the match UI and returns a fixed delay. It always
 * reports one step, and it ignores nested actions and time changes.
 */
using UnityEngine;

public class ActionCardCost : IAction
{
	const int iActionCode = 422;
	int iCard;
	int iCost;
	float iTime;
	int iStepCount;

	public ActionCardCost(int card, int cost, float t)
	{
		iCard = card;
		iCost = cost;
		iTime = t;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{ 
		match_ui.SetCardCostNow(iCard,iCost);
		return iTime;
	}

	public void AddAction(IAction act)
	{
		
	}

	public void SetTime(float t)
	{
		
	}
	
	public int GetStepCount()
	{
		return iStepCount;
	}
	
	public void InstanceAction()
	{
		
	}
}
