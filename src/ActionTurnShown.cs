using UnityEngine;

/// <summary>
/// Shows the turn banner (0 own turn, 1 the opponent's) and holds the queue for its time.
/// </summary>
public class ActionTurnShown : IAction
{
	const int iActionCode = 0x41;
	int iTurn;
	float iTime;

	public ActionTurnShown(int turn, float time)
	{
		iTurn = turn;
		iTime = time;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		match_ui.ShowTurn(iTurn);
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
