/*
 * An action that moves a batch of deck cards to one player's grave in a single UI call. More cards
 * can join the batch through AddCard after construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionDeckToGrave : IAction
{
	const int iActionCode = 801;
	List<MatchUICard> iCards;
	int iPlayerId;
	float iTime;
	
	public ActionDeckToGrave(MatchUICard card_id, int p_id, float t)
	{
		iPlayerId = p_id;
		iCards = new List<MatchUICard>();
		iCards.Add(card_id);
		iTime = t;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	/// <summary>
	/// The whole list is handed over at once, so a card added after DoAction runs is not moved by
	/// that call.
	/// </summary>
	public void AddCard(MatchUICard card_id)
	{
		iCards.Add(card_id);
	}

	public float DoAction(MatchUIMain match_ui,int step)
	{
		match_ui.DeckToGrave(iPlayerId,iCards);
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
