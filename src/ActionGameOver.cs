/*
 * An action that ends the match on the UI with a win state and the ids of the losing side. Its
 * delay defaults to 2.0 and can only be lowered.
 */
using UnityEngine;

public class ActionGameOver : IAction
{
	const int iActionCode = 289;
	int iWinState;
	int[] iLoseMatchId;
	int iGameMode;
	float iTime;

	public ActionGameOver(int win, int[] loser, float t = 2.0f)
	{
		iWinState = win;
		iLoseMatchId = loser;
		iTime = t;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui,int step)
	{
		match_ui.GameOver(iWinState,iLoseMatchId);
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
