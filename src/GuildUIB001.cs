/*
 * Drives one tutorial level's guide steps. InitUI picks each step's visuals from the match state,
 * such as avatar copies or a sliding creature card. For steps 3 and 8, OnClickStep lets the base
 * class page through the guide until the last page, then removes the blocking collider and
 * backdrop so the player can act on the board. Update then shows or hides that page's hint while
 * the player acts, and closes the teach once the engine's step moves on. In step 4, OnClick1 ends
 * the turn when the end-turn button is enabled.
 */
using UnityEngine;

public class GuildUIB001 : BaseDynamicGuide {

	EventDelegate.Callback EventHandler = null;
	int iLevelStep;
	NetMatchTEngine ne;
	public override void InitUI (INetEngine engine, int level, int step)
	{
		base.InitUI (engine, level, step);

		EventHandler = new EventDelegate.Callback(OnClickStep);
		// The step number is kept so OnClickStep, OnClick1 and Update can branch on it; ne is null
		// when the engine is not a NetMatchTEngine.
		iLevelStep = step;
		ne = iPEngine as NetMatchTEngine;
		if(stepUI != null){
			if(step == 1){
				OnFirstStep(uiPlayer);
			}else if(step == 2){
				OnSecondStep(iUIMatch, iPlayer, uiPlayer);
			}else if(step == 3){
				OnThirdStep(iUIMatch, iPlayer, uiPlayer);
			}else if(step == 4){
				OnFourthStep();
			}else if(step == 5){
				OnFifthStep(uiPlayer);
			}else if(step == 8){
				OnEighthStep(iUIMatch, iPlayer);
			}else if(step == 11){
				OnEleventhStep(uiPlayer);
			}
		}
	}
	protected void OnFirstStep(MatchUIPlayer[] uiPlayer)
	{
		SetPlayerAvatars(stepUI[1], uiPlayer[0]);
		SetPlayerAvatars(stepUI[2], uiPlayer[1]);
	}
	protected void OnSecondStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer, MatchUIPlayer[] uiPlayer)
	{
		// Uses the opponent's (index 1) first creature, shown twice: as a sliding copy in
		// stepUI[0] and as a static copy in stepUI[2].
		int matchID = iPlayer[1].playerCreaters[0].matchId;
		GameObject[] temp = new GameObject[]{iUIMatch.GetUICard(matchID).gameObject};

		SetTweenCard(stepUI[0], iUIMatch.GetUICard(matchID).gameObject, true);
		SetPlayerAvatars(stepUI[1], uiPlayer[0]);
		SetPlayerCreaters(stepUI[2], temp);
	}
	protected void OnThirdStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer, MatchUIPlayer[] uiPlayer)
	{
		SetPlayerAvatars(stepUI[0], uiPlayer[0]);
		SetPlayerAvatars(stepUI[1], uiPlayer[0]);
	}
	protected void OnFourthStep()
	{

	}
	protected void OnFifthStep(MatchUIPlayer[] uiPlayer)
	{
		SetPlayerAvatars(stepUI[0], uiPlayer[0]);
	}
	protected void OnEighthStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
	}
	protected void OnEleventhStep(MatchUIPlayer[] uiPlayer)
	{
		SetPlayerAvatars(stepUI[0], uiPlayer[1]);
	}

	public override void OnClickStep ()
	{
		if(iLevelStep == 3) {
			//stepUI 橇肺具其 四
			if(iCurrentStep < 2){
				base.OnClickStep();
			} 
			//何利 力芭
			if(iCurrentStep == 2){
				if(collider != null){
					collider.enabled = false;
				}
				if(back != null){
					NGUITools.SetActive(back, false);
				}
				// Clearing the teach state and resetting selectable slots hands normal play back
				// to the player on the last page.
				ne.iActionManager.SetTeachState(COMMAND.NONE);
				ne.iUIMatch.ReSetCanSelectSlot();
			} 
		} else if(iLevelStep == 8){
			// Step 8 follows the same pattern as step 3, but with page 1 as the last page.
			if(iCurrentStep < 1){
				base.OnClickStep();
			}
			if(iCurrentStep == 1){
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
	public override void OnClick1 ()
	{
		if(iLevelStep == 4){
			// The turn ends only when the end-turn button is enabled, and base.OnClick1 runs in
			// every case afterwards.
			if(ne.iUIMatch.btnEndTurn.isEnabled){
				ne.EndTurn();
			}
		}

		base.OnClick1 ();
	}
	void OnClick() {
		EventHandler();
	}
	void Update(){

		if(iLevelStep == 3){
			if(iCurrentStep == 2){

				// Engine step 3 means the taught action is done. The shownedUI flag makes the
				// close and the CheckGuild(2) call happen only once, even though Update runs every
				// frame.
				if(ne.iStep == 3){

					if(GuildUI.shownedUI)
					{
						GuildUI.shownedUI = false;
						BaseGameEngine.GetController().CloseTeach(this);
						ne.CheckGuild(2);
					}
				}
				else if(ne.iStep == 2){

					// While the engine is still at step 2, the hint is shown only when no user
					// action is in progress and the first hand card's command state is Card. The
					// GetActive checks keep it from being re-set every frame.
					if(ne.iPlayers[0].playerHands.Count > 0){
						MatchUIMain iUIMatch = ne.iUIMatch;
						int iMatchID = ne.iPlayers[0].playerHands[0].matchId;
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
					}
				}
			}
		} else if(iLevelStep == 8){
			if(iCurrentStep == 1){
				if(ne.iStep==7){
					// Any positive cast state closes the teach and advances the engine step by one
					// before CheckGuild(5).
					if(ne.iCastState > 0) //suc 荐青 沤 
					{
						if(GuildUI.shownedUI){
							GuildUI.shownedUI = false;
							BaseGameEngine.GetController().CloseTeach(this);
							ne.iStep += 1;
							ne.CheckGuild(5);
						}
					}

					// Both of the player's first two creatures are needed; with fewer than two,
					// the else branch closes the teach at once.
					if(ne.iPlayers[0].playerCreaters.Count >= 2)
					{
						MatchCard tMatchCard = ne.iPlayers[0].playerCreaters[0];
						MatchCard tMatchCard2 = ne.iPlayers[0].playerCreaters[1];
						// A creature whose state has none of the MaskBattle bits counts as
						// finished. Either creature in that state closes the teach and returns,
						// which skips the hint update this frame. If shownedUI is already false,
						// the code falls through to the hint logic.
						if(((tMatchCard.state & (int) MatchCard.State.MaskBattle) == (int) MatchCard.State.None) 
						   || ((tMatchCard2.state & (int) MatchCard.State.MaskBattle) == (int) MatchCard.State.None))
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
						int iMatchID2 = ne.iPlayers[0].playerCreaters[1].matchId;
						MatchUICard iCard = iUIMatch.GetUICard(iMatchID);
						MatchUICard iCard2 = iUIMatch.GetUICard(iMatchID2);
						
		
						bool isCard = (iCard.GetCommandState() == COMMAND.CHECK.Card);
						bool isCard2 = (iCard2.GetCommandState() == COMMAND.CHECK.Card);
						
						// The hint stays visible when either creature is in the Card command state
						// and no user action is in progress.
						if(iUIMatch.GetUserActionState() == MatchUIMain.UserActionState.None 
						   && ((isCard != false) || isCard2 != false)){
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
		}
	}
}
