/*
 * For guide steps 1, 3, 8 and 11, copies one of the local player's cards into a step container and
 * sends clicks to OnClickStep. The newest hand card slides in for steps 1 and 11, and the first
 * hand card for step 8. Step 3 shows a static copy of the first creature.
 */
using UnityEngine;

public class GuildUIB002 : BaseDynamicGuide {

	EventDelegate.Callback EventHandler = null;

	public override void InitUI (INetEngine engine, int level, int step)
	{
		base.InitUI (engine, level, step);

		EventHandler = new EventDelegate.Callback(OnClickStep);

		if(stepUI != null){
			if(step == 1){
				OnFirstStep(iUIMatch, iPlayer);
			}else if(step == 3){
				OnThirdStep(iUIMatch, iPlayer);
			}else if(step == 8){
				OnEighthStep(iUIMatch, iPlayer);
			}else if(step == 11){
				OnEleventhStep(iUIMatch, iPlayer);
			}
		}
	}
	protected void OnFirstStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		// Count-1 picks the newest hand card, so a hand of 5 cards gives index 4.
		int matchID = iPlayer[0].playerHands[iPlayer[0].playerHands.Count-1].matchId;
		SetTweenCard(stepUI[1], iUIMatch.GetUICard(matchID).gameObject, true);
	}
	protected void OnThirdStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		int matchID = iPlayer[0].playerCreaters[0].matchId;
		GameObject[] temp = new GameObject[]{iUIMatch.GetUICard(matchID).gameObject};
		SetPlayerCreaters(stepUI[0], temp);
	}
	protected void OnEighthStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		int matchID = iPlayer[0].playerHands[0].matchId;
		SetTweenCard(stepUI[0], iUIMatch.GetUICard(matchID).gameObject, true);
	}
	protected void OnEleventhStep(MatchUIMain iUIMatch, MatchPlayer[] iPlayer)
	{
		int matchID = iPlayer[0].playerHands[iPlayer[0].playerHands.Count-1].matchId;
		SetTweenCard(stepUI[0], iUIMatch.GetUICard(matchID).gameObject, true);
	}
	void OnClick() {
		EventHandler();
	}
}
