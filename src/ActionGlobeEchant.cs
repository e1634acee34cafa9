/*
 * An action that starts the battle ward on the match UI and returns a delay. SetTime can only
 * lower the delay, and the action always reports one step.
 */
using UnityEngine;

public class ActionGlobeEchant : IAction
{
	const int iActionCode = 960;
	float iTime;
	int iStepCount;
	
	public ActionGlobeEchant(float t)
	{
		iTime = t;
		iStepCount = 1;
	}
	
	public int GetAction()
	{
		return iActionCode;
	}
	
	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		match_ui.StartBattleWard();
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
