/*
 * An action that switches the match UI's turn to a given player and phase and returns a delay that
 * SetTime can only lower. It reports one step and ignores nested actions.
 */
using UnityEngine;

public class ActionChangePhase : IAction
{
	const int iActionCode = 49;// playerId, phaseId
	int iPlayer;
	int iPhase;
	int iStepCount;
	float iTime;
	
	public ActionChangePhase(int p_id, int phase,float t)
	{
		iPlayer = p_id;
		iPhase = phase;
		iTime = t;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		match_ui.ChangeTurn(iPlayer,iPhase);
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
