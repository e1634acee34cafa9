/*
 * Drives a two-step in-match tutorial. Start points stepUI[0] at player 0's first creature card
 * and stepUI[1] at the first skill. Each frame in guide step 1, while the engine is at step 15,
 * Update watches cast state and that creature, then closes the guide, bumps the engine step and
 * checks guide 5. Until then the hint follows the UI's action states. A pointer animation loops on
 * its own: Init2 plays tween1, OnTween1End plays tween2, and OnTween2End sets a one-second timer
 * that calls Init2 again.
 */
using UnityEngine;

public class GuildUIB0312 : BaseDynamicGuide
{
	public TweenScale tween1;
	public TweenScale tween2;
	public GameObject area1;
	float iTimer = 0;
	NetMatchTEngine ne;

	void Start()
	{
		// Update reads the engine's step, cast state and players through ne.
		ne = iPEngine as NetMatchTEngine;
		OnFirstStep();
	}

	void OnFirstStep()
	{
		// This expects player 0 to have at least one creature card and at least one skill entry.
		MatchUIPSkill[] skills1 = iUIMatch.uiPSkill;
		int id1 = iPlayer[0].playerCreaters[0].matchId;
		GameObject[] go1 = {iUIMatch.GetUICard(id1).gameObject};
		SetPlayerCreaters(stepUI[0],go1);
		SetMatchSkills(stepUI[1],skills1[0].gameObject);
	}

	void Update()
	{
		// Time.deltaTime is in seconds, so the one-second value set by OnTween2End gives a pause
		// before the loop restarts.
		if(iTimer > 0 )
		{
			iTimer -= Time.deltaTime;
			if(iTimer <= 0)
			{
				Init2();
			}
		}
		// Watching only happens in guide step 1 and while the engine's step is 15.
		if(iCurrentStep == 1)
		if(ne.iStep == 15)
		{
			// Once a cast has started and the guide is showing, the guide closes and the engine
			// step goes from 15 to 16. That stops this block on later frames.
			if(ne.iCastState > 0 && GuildUI.shownedUI)
			{
				GuildUI.shownedUI = false;
				BaseGameEngine.GetController().CloseTeach(this);
				ne.iStep += 1;
				ne.CheckGuild(5);
			}
			if(ne.iPlayers[0].playerCreaters.Count > 0)
			{
				MatchCard ownCard =  ne.iPlayers[0].playerCreaters[0];
				// When the low four bits of the creature's state are clear, the guide closes in
				// the same way. The return skips the hint toggling below.
				if((ownCard.state & 15) == 0)
				{
					if(GuildUI.shownedUI)
					{
						GuildUI.shownedUI = false;
						BaseGameEngine.GetController().CloseTeach(this);
						ne.iStep ++;
						ne.CheckGuild(5);
						return ;
					}
				}
				MatchUIMain ui1 = ne.iUIMatch;
				int id1 = ne.iPlayers[0].playerCreaters[0].matchId; 
				MatchUICard card1 = ui1.GetUICard(id1);
				bool canAction = card1.GetCommandState() == 2;
				// The hint shows only when the UI's action state is 0 and the card's command state
				// is 2; otherwise it is hidden. It is checked every frame, so it follows both
				// states as they change.
				if(ui1.GetUserActionState() == 0 && canAction != false)
				{
					if(!NGUITools.GetActive(stepUI[iCurrentStep]))
					{
						NGUITools.SetActive(stepUI[iCurrentStep],true);
					}
				}
				else
				{
					if(NGUITools.GetActive(stepUI[iCurrentStep]))
					{
						NGUITools.SetActive(stepUI[iCurrentStep],false);
					}
				}
			}
			else
			{
				// With no creature left on player 0's side, the guide closes and advances as well.
				if(GuildUI.shownedUI)
				{
					GuildUI.shownedUI = false;
					BaseGameEngine.GetController().CloseTeach(this);
					ne.iStep += 1;
					ne.CheckGuild(5);
				}
			}	
		}
		
	}

	public override void SetUI(GameObject card1 = null, GameObject card2 = null)
	{
		// Each object given is cloned under this guide at the original's world position, scale and
		// rotation. The clone's UIPanel and MatchUICard components are destroyed, so the copy
		// carries neither and the original keeps both.
		if(card1 != null)
		{
			GameObject go = Instantiate(card1) as GameObject;
			go.transform.parent = gameObject.transform;
			go.transform.position = card1.transform.position;
			go.transform.localScale = card1.transform.localScale;
			go.transform.localEulerAngles = card1.transform.localEulerAngles;

			UIPanel which1 = go.GetComponent<UIPanel>();
			if(which1 != null)
			{
				Destroy(which1);
			}
			MatchUICard which2 = go.GetComponent<MatchUICard>();
			if(which2 != null)
			{
				Destroy(which2);
			}
		}

		if(card2 != null)
		{
			GameObject go = Instantiate(card2) as GameObject;
			go.transform.parent = gameObject.transform;
			go.transform.position = card2.transform.position;
			go.transform.localScale = card2.transform.localScale;
			go.transform.localEulerAngles = card2.transform.localEulerAngles;
			
			UIPanel which1 = go.GetComponent<UIPanel>();
			if(which1 != null)
			{
				Destroy(which1);
			}
			MatchUICard which2 = go.GetComponent<MatchUICard>();
			if(which2 != null)
			{
				Destroy(which2);
			}

		}
	}
	void Init2()
	{
		// Starts one loop of the animation: the timer is cleared, tween2 is hidden, tween1 replays
		// from the start and area1 is shown.
		iTimer = 0;
		NGUITools.SetActive(tween2.gameObject,false);
		tween1.ResetToBeginning();
		tween1.PlayForward();
		NGUITools.SetActive(area1,true);
	}
	public void OnTween1End()
	{
		// Second half of the loop: tween2 replays from the start and area1 is hidden.
		NGUITools.SetActive(tween2.gameObject,true);
		tween2.ResetToBeginning();
		tween2.PlayForward();
		NGUITools.SetActive(area1,false);
	}
	public void OnTween2End()
	{
		// Update counts this down and calls Init2 when it reaches zero, closing the loop.
		iTimer = 1f;
	}
	public override void OnClick1()
	{
		base.OnClick1();
		// The checks run in order. A click at step 0 that the base moves to step 1 also turns off
		// the collider and backdrop in the same call, but Init2 waits for the next click.
		if(iCurrentStep == 1)
		{
			Init2();
		}
		if(iCurrentStep < 1)
		{
			base.OnClickStep();
		}
		if(iCurrentStep == 1)
		{
			if(collider != null)
			{
				collider.enabled = false;
			}
			if(back != null)
			{
				NGUITools.SetActive(back,false);
			}
			// Clears the engine's teach state and refreshes which slots can be selected, handing
			// control back to the match.
			ne.iActionManager.SetTeachState(0);
			ne.iUIMatch.ReSetCanSelectSlot();
		}
	}

	void OnClick()
	{
		// Clicks on this object's collider go through OnClick1.
		OnClick1();
	}
}
