/*
 * An action that pushes a creature card's hp, attack, max hp and turn flag to the match UI in one
 * call. It returns a delay that SetTime can only lower.
 */
using UnityEngine;

public class ActionCreatureState : IAction
{
	const int iActionCode = 161;
	int iCard;
	bool iPTurn;
	float iTime;
	int iHp;
	int iAtt;
	int iHpMax;
	int iStepCount;

	public ActionCreatureState(int card, int hp, int hpmax, int att, bool turn, float t)
	{
		iCard = card;
		iPTurn = turn;
		iHp = hp;
		iAtt = att;
		iHpMax = hpmax;
		iTime = t;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	/// <summary>
	/// Lets a caller tell which card this state update targets without running it.
	/// </summary>
	public int GetCardId()
	{
		return iCard;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{ 
		match_ui.SetCreatureState(iCard,iHp, iAtt, iHpMax, iPTurn);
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
