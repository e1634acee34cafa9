/*
 * A tutorial guide that sets a click delegate to advance steps, and on guide steps 1 and 4 tweens
 * toward a card in player 0's hand.
 */
using UnityEngine;

public class GuildWeaponAndEquip : BaseDynamicGuide
{
	EventDelegate.Callback EventHandler;
	public override void InitUI(INetEngine engine,int level, int step)
	{
		base.InitUI(engine,level,step);

		EventHandler = new EventDelegate.Callback(OnClickStep);

		// Only steps 1 and 4 point at a card, and only when stepUI is set.
		if(stepUI != null)
		if(step == 1)
		{
			OnFirstStep();
		}
		else if(step == 4)
		{
			OnForthStep();
		}
	}
	
	void OnFirstStep()
	{
		// Step 1 uses the third card in the hand, so the hand needs at least three cards; step 4
		// uses the last card.
		int id1 = iPlayer[0].playerHands[2].matchId;
		SetTweenCard(gameObject,iUIMatch.GetUICard(id1).gameObject,true);

	}

	void OnForthStep()
	{
		int id1 = iPlayer[0].playerHands[iPlayer[0].playerHands.Count -1].matchId;
		SetTweenCard(gameObject,iUIMatch.GetUICard(id1).gameObject,true);
	}

	void OnSixthStep()
	{
		
	}

	void OnNinthStep()
	{
	}


	void OnClick()
	{
		// EventHandler is only set in InitUI, so InitUI must run before a click.
		EventHandler();
	}
}
