/*
 * Prepares the visuals for steps 1, 2, 5, 11 and 14 of this guide. These are sliding copies of the
 * opponent's first or last creature and of the local player's first hand card, a highlighted copy
 * of the first skill button, and a static copy of the last hand card. Step 17 adds nothing, and
 * clicks go to OnClickStep.
 */
using UnityEngine;

public class GuildUIB003 : BaseDynamicGuide {
	EventDelegate.Callback EventHandler = null;
	public override void InitUI (INetEngine engine, int level, int step)
	{
		base.InitUI (engine, level, step);

		EventHandler = new EventDelegate.Callback(OnClickStep);
		// The skill list is read before the stepUI check, so iUIMatch must already be set for
		// every step, not just step 5.
		MatchUIPSkill[] uiSkill = iUIMatch.uiPSkill;

		if(stepUI != null){
			if(step == 1){
				OnFirstStep(iUIMatch, iPlayer);
			}else if(step == 2){
				OnSecondStep(iUIMatch, iPlayer);
			}else if(step == 5){
				OnFifthStep(uiSkill);
			}else if(step == 11){
				OnEleventhStep(iUIMatch, iPlayer);
			}else if(step == 14){
				OnFourteenthStep(iUIMatch, iPlayer);
			}else if(step == 17){
				OnSeventeenthStep();
			}
		}
	}
	protected void OnFirstStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		int matchID = iPlayer[1].playerCreaters[0].matchId;

		SetTweenCard(stepUI[0], iUIMatch.GetUICard(matchID).gameObject, true);
	}
	protected void OnSecondStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		int matchID = iPlayer[0].playerHands[0].matchId;
		
		SetTweenCard(stepUI[0], iUIMatch.GetUICard(matchID).gameObject, true);
	}

	protected void OnFifthStep(MatchUIPSkill[] uiSkill)
	{
		SetMatchSkills(stepUI[0], uiSkill[0].gameObject);
	}

	protected void OnEleventhStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		// Count-1 selects the opponent's most recently added creature.
		int matchID = iPlayer[1].playerCreaters[iPlayer[1].playerCreaters.Count-1].matchId;
		SetTweenCard(stepUI[0], iUIMatch.GetUICard(matchID).gameObject, true);
	}
	protected void OnFourteenthStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		int matchID = iPlayer[0].playerHands[iPlayer[0].playerHands.Count - 1].matchId;

		// Unlike SetTweenCard, SetPlayerHands keeps the card's own rotation, leaves its frames
		// unchanged and does not slide it.
		SetPlayerHands(stepUI[0], iUIMatch.GetUICard(matchID).gameObject);
	}
	protected void OnSeventeenthStep()
	{

	}

	void OnClick() {
		EventHandler();
	}
}
