/*
 * An action that enables the battle ward on the match UI for one enchant value and returns its
 * delay. It reports one step, and SetTime can only lower the delay.
 */
using UnityEngine;

public class ActionEnableGEnchant : IAction
{
	const int iActionCode = 961;
	int iEchantTemp;
	float iTime;
	int iStepCount;
		
	public ActionEnableGEnchant(int echant_temp, float t)
	{
		iEchantTemp = echant_temp;
		iTime = t;
		iStepCount = 1;
	}
		
	public int GetAction()
	{
		return iActionCode;
	}
		
	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		match_ui.EnableBattleWard(iEchantTemp);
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
