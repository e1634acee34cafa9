/*
 * An action that tells the match UI a card's cast has ended and returns its delay. SetTime does
 * nothing here, so the delay set at construction stays fixed.
 */
using UnityEngine;

public class ActionCastEnd : IAction
{
	const int iActionCode = 529;
	int iCard;
	float iTime;
	int iStepCount;
	
	public ActionCastEnd(int card, float t)
	{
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
		match_ui.DoCastEnd(iCard);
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
