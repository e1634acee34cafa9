/*
 * An action that puts a card into a shown slot on the match UI and returns a delay. SetTime can
 * only lower that delay, and the action always reports one step.
 */
using UnityEngine;

public class ActionCardToShown : IAction
{
	const int iActionCode = 145;
	int iCardId;
	int iShownPos;
	float iTime;

	public ActionCardToShown(int card_id, int s_pos, float t)
	{
		iCardId = card_id;
		iShownPos = s_pos;
		iTime = t;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui,int step)
	{
		match_ui.CardToShown(iCardId,iShownPos);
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
