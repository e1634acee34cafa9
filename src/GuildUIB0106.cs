/*
 * Runs guide step 6, which demonstrates a fight between the local player's first creature and the
 * opponent's first creature. InitUI copies the avatars and both cards and slides the cards into
 * place. It keeps references to their attack and defense displays and their damage text.
 * OnClickStep pages through the guide: on page 2, Update plays a timed loop of both attacks, and
 * on page 3 it fades the opponent's copy. Page 4 hands control back to the player and closes the
 * teach once the engine step moves past 5.
 */
using UnityEngine;

public class GuildUIB0106 : BaseDynamicGuide {
	EventDelegate.Callback EventHandler = null;
	int iLevelStep;
	NetMatchTEngine ne;

	/// <summary>
	/// iShownCard holds the two copies (0 player, 1 opponent). iAttObj holds [0] player attack, [1]
	/// player defense, [2] opponent attack and [3] opponent defense, and iDamageText holds [0]
	/// player and [1] opponent.
	/// </summary>
	GameObject[] iShownCard;
	MatchUIAttrib[] iAttObj;
	MatchUITextChange[] iDamageText;
	public UILabel descText;
	public GameObject[] Arraws;

	/// <summary>
	/// iTimer counts seconds since the last sub-state change, and iStepInState is the current
	/// sub-state of the page animation.
	/// </summary>
	float iTimer;
	int iStepInState;

	public override void InitUI (INetEngine engine, int level, int step)
	{
		base.InitUI (engine, level, step);

		EventHandler = new EventDelegate.Callback(OnClickStep);
		iLevelStep = step;
		ne = iPEngine as NetMatchTEngine;
		if(stepUI != null){
			if(step == 6){
				OnSixthStep(iUIMatch, iPlayer, uiPlayer);
			}
		}
	}
	protected void OnSixthStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer, MatchUIPlayer[] uiPlayer)
	{
		int iMatchOppPlayerIndex1 = iPlayer[1].playerCreaters[0].matchId;
		int iMatchOppPlayerIndex2 = iPlayer[1].playerCreaters[1].matchId;
		int iMatchUserPlayerIndex = iPlayer[0].playerCreaters[0].matchId;


		GameObject targetcards1 = iUIMatch.GetUICard(iMatchOppPlayerIndex1).gameObject;
		GameObject targetcards2 = iUIMatch.GetUICard(iMatchOppPlayerIndex2).gameObject;
		GameObject targetcards3 = iUIMatch.GetUICard(iMatchUserPlayerIndex).gameObject;

		GameObject[] temp = new GameObject[]{targetcards1, targetcards2, targetcards3};

		SetPlayerAvatars(stepUI[0], uiPlayer[0]);
		SetPlayerAvatars(stepUI[1], uiPlayer[0]);
		// card1 is the player's creature and card2 is the opponent's first creature; iStepInState
		// starts at 0 for the later sequences.
		OnShowAttackAndDefense(stepUI[2], targetcards3, targetcards1);
		iStepInState = 0;
	}
	void OnShowAttackAndDefense(GameObject step, GameObject card1, GameObject card2){


		GameObject tempObj = Instantiate(card1) as GameObject;
		tempObj.transform.parent = step.transform;
		tempObj.transform.position = card1.transform.position;
		tempObj.transform.localScale = card1.transform.localScale;
		tempObj.transform.localEulerAngles  = card1.transform.localEulerAngles;
		
		//胶贸拌幂开烹
		UIPanel panel = tempObj.GetComponent<UIPanel>();
		if(panel != null){
			GameObject.Destroy(panel);
		}
		// The arrays are created once and then filled by index, so the slot layout above must hold
		// for Update and OnClickStep.
		if(iShownCard == null){
			iShownCard = new GameObject[2];
		}
		if(iAttObj == null){
			iAttObj = new MatchUIAttrib[4];
		}
		if(iDamageText == null){
			iDamageText = new MatchUITextChange[2];
		}

		iShownCard[0] = tempObj;

		MatchUICard temp = tempObj.GetComponent<MatchUICard>();
		if(temp != null){	
			temp.SetCommandState(COMMAND.NONE);
			iAttObj[0] = temp.cardAttObj[1];
			iAttObj[1] = temp.cardDefObj[1];
			iAttObj[1].Set(3);

			iDamageText[0] = temp.cardValueText;
			
			GameObject.Destroy(temp);
		}

		iShownCard[0] = tempObj;
		// The tween is taken from the copy, so the source card must carry a TweenPosition. The
		// player copy slides to (0, -200, 1000) over 0.5 seconds and the opponent copy to (0, 560,
		// 1000).
		TweenPosition tween = tempObj.GetComponent<TweenPosition>();
		tween.from = tempObj.transform.localPosition;
		tween.to = new Vector3(0f, -200, 1000);
		tween.ResetToBeginning();
		tween.duration = 0.5f;
		tween.PlayForward();

		tempObj = Instantiate(card2) as GameObject;
		tempObj.transform.parent = step.transform;
		tempObj.transform.position = card2.transform.position;
		tempObj.transform.localScale = card2.transform.localScale;
		tempObj.transform.localEulerAngles  = card2.transform.localEulerAngles;
		
		//胶贸拌幂开烹
		panel = tempObj.GetComponent<UIPanel>();
		if(panel != null){
			GameObject.Destroy(panel);
		}
		temp = tempObj.GetComponent<MatchUICard>();
		if(temp != null){
			temp.SetCommandState(COMMAND.NONE);
			iAttObj[2] = temp.cardAttObj[1];
			iAttObj[3] = temp.cardDefObj[1];
			iAttObj[3].Set(1);

			iDamageText[1] = temp.cardValueText;
			
			GameObject.Destroy(temp);
		}
		iShownCard[1] = tempObj;
		tween = tempObj.GetComponent<TweenPosition>();
		tween.from = tempObj.transform.localPosition;
		tween.to = new Vector3(0, 560, 1000);
		tween.ResetToBeginning();
		tween.duration = 0.5f;
		tween.PlayForward();
	}

	public override void OnClickStep ()
	{
		if(iLevelStep == 6) {
			// Pages 0, 1 and 3 just advance. Leaving page 2 resets the sequence, moves both copies
			// under stepUI[3] so they stay visible on the next page, and sets the end-of-fight
			// values (opponent defense 0, player defense 1) before advancing.
			if(iCurrentStep < 2 || iCurrentStep == 3){
				base.OnClickStep();
			} else if(iCurrentStep == 2){
				iStepInState = 0;
				iTimer = 0f;

				for(int i = 0; i < iShownCard.Length; i++){
					iShownCard[i].transform.parent = stepUI[3].transform;
				}

				iAttObj[3].SetCurrent(0);
				iAttObj[1].SetCurrent(1);
				base.OnClickStep();
			}
			                            
			// Page 4 is the last: the collider and backdrop are removed and the board is unlocked
			// for the player.
			if(iCurrentStep == 4){
				if(collider != null){
					collider.enabled = false;
				}
				if(back != null){
					NGUITools.SetActive(back, false);
				}
				ne.iActionManager.SetTeachState(COMMAND.NONE);
				ne.iUIMatch.ReSetCanSelectSlot();
			} 
		}
		else {
			base.OnClickStep();
		}
	}

		void OnClick() {
			EventHandler();
		}

	void Update(){
		if(iLevelStep == 6){
			if(iCurrentStep == 4){
				// This mirrors the check in the other guides, but for a single creature and engine
				// step 5. A positive cast state, a creature with no MaskBattle bits or no creature
				// at all closes the teach once, guarded by shownedUI.
				if(ne.iStep==5){
					if(ne.iCastState > 0) //suc 荐青 沤 
					{
						if(GuildUI.shownedUI){
							GuildUI.shownedUI = false;
							BaseGameEngine.GetController().CloseTeach(this);
							ne.iStep += 1;
							ne.CheckGuild(5);
						}
					}

					if(ne.iPlayers[0].playerCreaters.Count > 0)
					{
						MatchCard tMatchCard = ne.iPlayers[0].playerCreaters[0];
						if(((tMatchCard.state & (int) MatchCard.State.MaskBattle) == (int) MatchCard.State.None) )
						{
							if(GuildUI.shownedUI){
								GuildUI.shownedUI = false;
								BaseGameEngine.GetController().CloseTeach(this);
								ne.iStep++;
								ne.CheckGuild(5);
								return;
							}

						}

						MatchUIMain iUIMatch = ne.iUIMatch;
						int iMatchID = ne.iPlayers[0].playerCreaters[0].matchId;
						MatchUICard iCard = iUIMatch.GetUICard(iMatchID);
						
						bool isCard = (iCard.GetCommandState() == COMMAND.CHECK.Card);
						if(iUIMatch.GetUserActionState() == MatchUIMain.UserActionState.None && isCard != false){
							if(!NGUITools.GetActive(stepUI[iCurrentStep])){
								NGUITools.SetActive(stepUI[iCurrentStep], true);
							}
						}else{
							if(NGUITools.GetActive(stepUI[iCurrentStep])){
								NGUITools.SetActive(stepUI[iCurrentStep], false);
							}
						}
					}else{
						if(GuildUI.shownedUI){
							GuildUI.shownedUI = false;
							BaseGameEngine.GetController().CloseTeach(this);
							ne.iStep += 1;
							ne.CheckGuild(5);
						}
					}
				}
			}
			else if(iCurrentStep == 2){
				// The loop runs as follows. After 1 second, arrow 0 appears and the player's
				// attack animates. After 0.5 more seconds, the arrow hides, the opponent shows -1
				// and its defense drops to 0. After 2 seconds, arrow 1 appears and the opponent
				// attacks. After 0.5 more seconds, the player shows -2 and defense 1. After 2
				// seconds, the values reset and the loop restarts, so one cycle takes 6 seconds.
				iTimer += Time.deltaTime;
				if(iStepInState == 0){
					if(iTimer >= 1f){
						NGUITools.SetActive(Arraws[0], true);
						foreach(UITweener itween in iAttObj[0].redrawTweens){
							itween.ResetToBeginning();
							itween.PlayForward();
						}
						iStepInState++;
						iTimer = 0f;
					}
				}else if(iStepInState == 1){
					if(iTimer >= 0.5f){
						NGUITools.SetActive(Arraws[0], false);
						iDamageText[1].ShowValue(-1, 0);
						iAttObj[3].SetCurrent(0);
						iStepInState++;
						iTimer = 0f;
					}
				}else if(iStepInState == 2){
					if(iTimer >= 2f){
						NGUITools.SetActive(Arraws[1], true);
						foreach(UITweener itween in iAttObj[2].redrawTweens){
							itween.ResetToBeginning();
							itween.PlayForward();
						}
						iStepInState++;
						iTimer = 0f;
					}
				}else if(iStepInState == 3){
					if(iTimer >= 0.5f){
						NGUITools.SetActive(Arraws[1], false);
						iDamageText[0].ShowValue(-2, 0);
						iAttObj[1].SetCurrent(1);
						iStepInState++;
						iTimer = 0f;
					}
				}else if(iStepInState == 4){
					if(iTimer >= 2f){
						iAttObj[1].Set(3);
						iAttObj[3].Set(1);
						iStepInState = 0;
						iTimer = 0f;
					}
				}
			}
			else if(iCurrentStep == 3){
				// Page 3 starts at iStepInState 0 because of the reset in OnClickStep. After 1
				// second, a TweenAlpha fades the opponent copy from 1 to 0 over 1 second, and the
				// sub-state then moves to 1 so the fade is added only once.
				if(iStepInState == 0){
					iTimer += Time.deltaTime;
					if(iTimer >= 1f){
						TweenAlpha tween = iShownCard[1].AddComponent<TweenAlpha>();
						tween.from = 1f;
						tween.to = 0f;
						tween.duration = 1f;
						tween.ResetToBeginning();
						tween.PlayForward();
						iStepInState++;
						iTimer = 0f;
					}
				}
			}
		}
	}
}
