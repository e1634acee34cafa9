/*
 * For guide steps 1 and 4, shows a sliding copy of a card from the local player's hand, and sends
 * clicks to OnClickStep. Step 1 uses the third hand card (index 2) and step 4 uses the newest
 * card, the last in the list.
 */
using UnityEngine;

public class GuildTrapAndWard : BaseDynamicGuide {

	EventDelegate.Callback EventHandler = null;

	public override void InitUI (INetEngine engine, int level, int step)
	{
		base.InitUI (engine, level, step);

		EventHandler = new EventDelegate.Callback(OnClickStep);

		if(stepUI != null){

			if(step == 1){
				OnFirstStep();
			}
		else if (step == 4 )
			{
				OnForthStep();
			}
		}
	}
	void OnFirstStep(){
		int matchID = iPlayer[0].playerHands[2].matchId;
		SetTweenCard (gameObject, iUIMatch.GetUICard(matchID).gameObject, true);
	}
	void OnForthStep()
	{
		int matchID = iPlayer[0].playerHands[iPlayer[0].playerHands.Count-1].matchId;
		SetTweenCard (gameObject, iUIMatch.GetUICard (matchID).gameObject, true);
	}
	void OnSixthStep(){

	}
	void OnNinthStep(){

	}
	void OnClick() {
		EventHandler();
	}
}
