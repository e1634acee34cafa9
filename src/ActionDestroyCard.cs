/*
 * An action that removes a card from the match UI by id and returns a delay. SetTime can only
 * lower that delay.
 */
using UnityEngine;

public class ActionDestroyCard : IAction
{
	const int iActionCode = 274;
	int iCardId;
	float iTime;
	
	public ActionDestroyCard(int card_id, float t)
	{
		iCardId = card_id;
		iTime = t;
	}

	public int GetAction()
	{
		return iActionCode;
	}
	
	public float DoAction(MatchUIMain match_ui,int step)
	{
		match_ui.DestroyCard(iCardId);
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
