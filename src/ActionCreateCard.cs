/*
 * An action that places an extra card, built from a source value, for a player at a position on
 * the match UI. It then returns its delay, which SetTime can only lower.
 */
using UnityEngine;

public class ActionCreateCard : IAction
{
	const int iActionCode = 609;
	int iSrc;
	int iPos;
	int iPlayer;
	float iTime;
	int iStepCount;

	public ActionCreateCard(int src, int p_id, int pos, float t)
	{
		iSrc = src;
		iPos = pos;
		iPlayer = p_id;
		iTime = t;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		match_ui.ExtraCardSet(iSrc, iPlayer, iPos);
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
		return iStepCount;
	}
	
	public void InstanceAction()
	{

	}
}
