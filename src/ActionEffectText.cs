/*
 * An action that shows a value as damage text on a target card through the match UI, passing 0 as
 * the last argument. It returns a delay that SetTime can only lower.
 */
using UnityEngine;

public class ActionEffectText : IAction
{
	const int iActionCode = 226;
	int iTgt;
	int iValue;
	float iTime;
	int iStepCount;

	public ActionEffectText(int src, int tgt, int val, float t)
	{
		iTgt = tgt;
		iTime = t;
		iValue = val;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		match_ui.ShowDamage(iTgt,iValue,0);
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
