/*
 * An action that plays a battle between a source card and a target card on the match UI. It waits
 * for however long the UI says the battle takes.
 */
using UnityEngine;

public class ActionDoBattle : IAction
{
	const int iActionCode = 241;
	int iCardSrc;
	int iCardTgt;
	float iTime;
	int iStepCount;

	public ActionDoBattle(int src, int tgt, float t)
	{
		iCardSrc = src;
		iCardTgt = tgt;
		iTime = t;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		// The UI's battle time replaces iTime, so an earlier SetTime has no effect on this call.
		iTime = match_ui.DoBattle(iCardSrc,iCardTgt);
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
