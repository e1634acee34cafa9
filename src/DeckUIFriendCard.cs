/*
 * Shows the player's friend card and its point progress, and sends set and claim requests to the
 * controller. A dropped card raises a confirmation dialog before OnSetFriendCard is sent. Refresh
 * renders the card and its points against the format's friendCardTimes, and shows the claim button
 * once that target is reached. ShowGetFriendCard plays the merge effect, then reloads the friend
 * card from playerData, plays the transfer animation and notifies DecksUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckUIFriendCard : MonoBehaviour {

	/// <summary>
	/// Null, or a cardID of 0, means no friend card is set, and Refresh shows a placeholder.
	/// </summary>
	GameFriendCard friendCardData ;
	public GameUICard showCard;
	UIWidget showCardWidget;

	public GameObject effectRoot;
	public Vector3 effectMergePos;
	public GameObject effectMergePrefab;

	public GameObject setCard;
	public GameObject resetCard;
	public GameObject getCard;

	public UILabel cardPoint;
	public UILabel cardName;
	public UILabel Info;

	DecksUI iDeckUI;
	/// <summary>
	/// Stored by Init and only returned through GetLastState.
	/// </summary>
	int iLastPUIState;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Stores the caller and data, refreshes the view, and starts step 2 of the friend-card
	/// tutorial when the controller reports it as 0.
	/// </summary>
	public void Init(GameFriendCard aMyFriendCard, DecksUI p_ui, int last = 0)
	{
		iDeckUI = p_ui;
		friendCardData = aMyFriendCard;	
		iLastPUIState = last;
		Refresh();
		
		#region Tutorial
		int teach_comp = BaseGameEngine.GetController().GetGuideStep((int)AutomaticBase.GuideStep.FriendCard, 2);
		if (teach_comp==0)
		{
			string teammatetach = string.Format("T{0:D2}{1:D3}", 5, 5);
			GuildUI teachComp = BaseGameEngine.GetController().StartTeach(teammatetach);
			if(teachComp != null)
			{
				teachComp.SetEventHandler(null, null, null, null);
				teachComp.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
				teachComp.uiIndex = (int)AutomaticBase.GuideStep.FriendCard;
				teachComp.uiBit = 2;
			}
		}
		#endregion
	}


	public int GetLastState()
	{
		return iLastPUIState;
	}

	/// <summary>
	/// The card only becomes the friend card after the player confirms; cancelling does nothing.
	/// </summary>
	public void OnDropInCard(int card_id, Dictionary<int, int[]> num_map, bool is_reset = true)
	{
		// 设为助战卡时需确认操作
		CardTemplate t_gameCard = GameLoader.Instance().GetGameCard(card_id);

		BaseGameEngine.ShowPop (string.Format (Localization.Get ("S000012"), "" + t_gameCard.name + ""), NGUIMessageBox.BoxType.MB_OK_CANCEL, Localization.Get ("OK"), delegate() 
		{
			BaseGameEngine.GetController().OnSetFriendCard(card_id);
		}, Localization.Get ("CANCEL"), null);
	}

	public void SetFriendCard(GameFriendCard aMyFriendCard)
	{
		this.friendCardData  = aMyFriendCard ;
		this.Refresh();
	}

	public void GetFriendCard()
	{
		BaseGameEngine.GetController().OnGetFriendCard();
	}

	/// <summary>
	/// The finish callback completes the claim: it reloads the card from playerData, animates the
	/// transfer card from showCard's position and reports a count of 1 to DecksUI.
	/// </summary>
	public void ShowGetFriendCard(int aCardID, int aCount)
	{
		GameObject tMerge = (GameObject)Instantiate(effectMergePrefab);
		tMerge.transform.parent = effectRoot.transform;
		tMerge.transform.localPosition = effectMergePos;
		tMerge.transform.localScale = Vector3.one;
		
		EffectDelegate tE = tMerge.GetComponent<EffectDelegate>();
		tE.OnEffectFinished = delegate(GameObject aE)
		{
			SetFriendCard(BaseGameEngine.GetController().playerData.friendCard);
			ResetCard(aCardID);
			iDeckUI.ForgeFinished(aCardID, 1, false);
		} ;
	}

	/// <summary>
	/// Moves and shrinks the transfer card from the shown card toward local zero, then restores its
	/// scale and hides it.
	/// </summary>
	void ResetCard(int aCardID)
	{
		NGUITools.SetActive(iDeckUI.transCard.gameObject, true);
		iDeckUI.transCard.transform.position = showCard.transform.position;
		iDeckUI.transerCard.InitCard(aCardID);
		NGUITools.SetActive(iDeckUI.transerCard.gameObject, true);
		NGUITools.SetActive(iDeckUI.transerEditCard.gameObject, false);
				
		TweenPosition tTP = TweenPosition.Begin(iDeckUI.transCard.gameObject, 0.7f, Vector3.zero);
		tTP.method = UITweener.Method.EaseInOut;
		tTP.value = Vector3.one;
		tTP.SetOnFinished(new EventDelegate(delegate() {
			iDeckUI.transCard.transform.localScale = Vector3.one;
			NGUITools.SetActive(iDeckUI.transCard.gameObject, false);
		}));
		TweenScale tTS = TweenScale.Begin(iDeckUI.transCard.gameObject, 0.6f, new Vector3(0.35f, 0.35f, 0.35f));
		tTS.method = UITweener.Method.EaseIn;
	}

	public void Refresh()
	{
		if (friendCardData != null && friendCardData.cardID != 0)
		{
			CardTemplate t_gameCard = GameLoader.Instance().GetGameCard(friendCardData.cardID);
			
			GameComposeFormat tGCF = (GameComposeFormat)GameLoader.Instance().GetComposeFormats()[friendCardData.cardID];
			
			showCard.gameObject.SetActive(true);
			showCard.InitCard(friendCardData.cardID);
			showCard.onClickFunc = ShowDetailCard;
			
			cardName.gameObject.SetActive(true);
			cardName.text = t_gameCard.name;
			
			cardPoint.gameObject.SetActive(true);
			// NGUI colour markup shows the current points in green before the target count.
			cardPoint.text = "[00ff00]" + friendCardData.cardPoint.ToString() + "[-]/" + tGCF.friendCardTimes;
			
			// The claim button appears once points reach the format's target.
			if(friendCardData.cardPoint >= tGCF.friendCardTimes)
			{
				NGUITools.SetActive(getCard, true);
			}
			else
			{
				NGUITools.SetActive(getCard, false);
			}
		}
		else
		{
			showCard.gameObject.SetActive(false);
			cardName.gameObject.SetActive(false);
			// The points label stays visible, showing -/- when no card is set.
			cardPoint.gameObject.SetActive(true);
			cardPoint.text = "-/-" ;
			showCard.onClickFunc = null;
			NGUITools.SetActive(getCard, false);
		}
		
	}

	void ShowDetailCard(GameObject obj)
	{
		GameUICard tGUC = obj.GetComponent<GameUICard>();
		// Only a non-negative card id opens the detail view.
		if (tGUC != null && tGUC.GetCardId() >= 0)
		{
			iDeckUI.ShowDetailCard(tGUC.GetCardId(), true);
		}
	}
}
