/*
 * Drives the forge panel, where a dropped card is either composed from materials or melted back
 * into resources. OnDropInCard fills the material and melt-yield labels and picks state 1
 * (compose) or 2 (melt) from the owned count. From idle it opens the doors and defers SetToState
 * through Update's timer; otherwise it calls SetToState at once. The buttons send OnCompose or
 * OnDecompose to the controller, and OnForgeResult plays the matching effect, blocking drops and
 * the DecksUI buttons until the effect ends. The scroll panel's horizontal position and iState
 * track each other: a finished drag sets the state, and SetToState springs the panel to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckUIForge : MonoBehaviour {
	public UIScrollView scroPanel;
	public UIButton btnMerge;
	public UIButton btnMelt;
	public Collider colScro;
	public GameUICard showCard;
	/// <summary>
	/// Cached by SetToCard, which adds a UIWidget if none exists; ShowMelt and ShowMerge fade it,
	/// so SetToCard must have run before them.
	/// </summary>
	UIWidget showCardWidget;

	public GameObject effectRoot;
	public Vector3 effectMeltPos;
	public Vector3 effectMergePos;
	public GameObject effectMeltPrefab;
	public GameObject effectMergePrefab;
	public GameObject effectMergeAdvPrefab;
	public GameObject effectResPrefab;

	/// <summary>
	/// Indexed by the SetNeedItem type: 0-3 are the four player resources, 4 is money.
	/// </summary>
	public UILabel[] lblNeedNum;
	/// <summary>
	/// Material card slots filled by SetNeedItem from a running index; only the first three can be
	/// filled.
	/// </summary>
	public GameUICard[] cardNeed;

	/// <summary>
	/// Indexed by resource subtype minus one, showing what melting the current card yields.
	/// </summary>
	public UILabel[] lblMeltNum;

	public TweenPosition[] tweenDoors;

	/// <summary>
	/// Cleared while a compose or melt effect plays, so OnDropInCard ignores drops until the
	/// effect's callback sets it again.
	/// </summary>
	bool iCanSetCard;
	DecksUI iDeckUI;
	int iLastPUIState;

	int iCardID;
	/// <summary>
	/// 0 is idle with the doors closed, 1 is compose, 2 is melt; SetToState, SetToCard and
	/// OnForgeResult all branch on it.
	/// </summary>
	int iState;
	/// <summary>
	/// Owned copies of iCardID, taken from the first element of its num_map entry; above zero
	/// enables melting.
	/// </summary>
	int iCardCount;
	/// <summary>
	/// Countdown in seconds consumed by Update; when it reaches zero, iNextFunc runs once.
	/// </summary>
	float iTimer;
	EventDelegate.Callback iNextFunc;

	/// <summary>
	/// Alpha that SetToCard restores and that the merge fade ends at.
	/// </summary>
	const float EffectMergeAlpha = 1f;

	void OnEnable()
	{
		// The info bar shows resources while the forge is open; OnDisable switches it back to
		// gold.
		PlayerInfoBar.instance.ShowRes();
	}

	void OnDisable()
	{
		PlayerInfoBar.instance.ShowGold();

		// Destroys leftover effect and reward objects so they don't remain after the panel closes.
		ClearMeltEffect();
	}

	/// <summary>
	/// Resets the scroll panel, buttons, shown card and doors to idle state 0 before any card is
	/// dropped, and keeps the caller so material cards can forward input to it.
	/// </summary>
	public void Init(int last, DecksUI p_ui)
	{
		scroPanel.transform.localPosition = Vector3.zero;
		scroPanel.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		scroPanel.onDragFinished = OnDragFinished;
		// A spring left by an earlier MoveForgePanel would keep pulling the panel away from the
		// zeroed position, so it is removed at once.
		SpringPanel sp = scroPanel.GetComponent<SpringPanel>();
		if (sp != null)
		{
			DestroyImmediate(sp);
		}

		btnMerge.isEnabled = false;
		btnMelt.isEnabled = false;
		colScro.enabled = false;

		NGUITools.SetActiveSelf(showCard.gameObject, false);

		iLastPUIState = last;
		iDeckUI = p_ui;
		
		foreach(TweenPosition door in tweenDoors) 
		{
			// Snaps each door to its start value without playing, so the next PlayForward in
			// OnDropInCard starts from there.
			door.ResetToBeginning();
			door.value = door.@from;
			if (door.enabled)
				door.enabled = false;
		}

		iState = 0;
		iCanSetCard = true;
		
		#region Tutorial
		// Starts step 0 of the smelting tutorial only when the controller reports that step as 0.
		int teach_comp = BaseGameEngine.GetController().GetGuideStep((int)AutomaticBase.GuideStep.Smelting, 0);
		if (teach_comp==0)
		{
			string teammatetach = string.Format("T{0:D2}{1:D3}", 5, 6);
			GuildUI teachComp = BaseGameEngine.GetController().StartTeach(teammatetach);
			if(teachComp != null)
			{
				teachComp.SetEventHandler(null, null, null, null);
				teachComp.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
				teachComp.uiIndex = (int)AutomaticBase.GuideStep.Smelting;
				teachComp.uiBit = 0;
			}
		}
		#endregion
	}

	/// <summary>
	/// Renders one material requirement and disables merging whenever amount exceeds have. Example:
	/// two required cards starting at c_ind 1 with one owned fill slot 1 in white and slot 2 with a
	/// red name and black art.
	/// </summary>
	void SetNeedItem(int type, int amount, int have, int c_ind = 0, int c_temp = 0)
	{
		if (type < 4)
		{
			lblNeedNum[type].text = "X" + amount;
		}
		else if (type == 4)
		{
			lblNeedNum[type].text = "X" + amount;
		}
		else if (type == 5)
		{
			for (int i = 0; i < amount; i ++)
			{
				// Slots past index 2 are skipped, so card requirements beyond three slots are not
				// shown.
				if (i + c_ind < 3)
				{
					NGUITools.SetActive(cardNeed[i + c_ind].gameObject, true);
					cardNeed[i + c_ind].InitCard(c_temp);

					if (i < have)
					{
						cardNeed[i + c_ind].cardName.color = Color.white;
						cardNeed[i + c_ind].cardIllustration.color = Color.white;
					}
					else
					{
						cardNeed[i + c_ind].cardName.color = Color.red;
						cardNeed[i + c_ind].cardIllustration.color = Color.black;
					}
					
					// Forwards clicks and dismantled-card drag and press on the slot to DecksUI's
					// handlers.
					GameUICard gui_card = cardNeed[i + c_ind].GetComponent<GameUICard>();
					gui_card.onClickFunc = iDeckUI.OnListCardClicked;
					gui_card.OnDismantledCardDragFunc = iDeckUI.OnDismantledCardDrag;
					gui_card.OnDismantledCardPressedFunc = iDeckUI.OnDismantledCardPressed;
				}
			}
		}

		if (amount > have)	// 材料不足时材料 & 按钮颜色设置 
		{
			// Card requirements (type 5) have no label, so a shortfall there only disables the
			// button.
			if (type < 5)
				lblNeedNum[type].color = Color.red;

			btnMerge.isEnabled = false;
		}
		else
		{
			if (type < 4)
			{
				// Met requirements turn green; zero amounts, used to reset the labels, are grey.
				if (amount > 0)
					lblNeedNum[type].color = Color.green;
				else
					lblNeedNum[type].color = new Color(0.5f, 0.5f, 0.5f);
			}
			else if (type == 4)
				lblNeedNum[type].color = Color.white;
		}
	}

	/// <summary>
	/// Enables merging, then resets all five labels with amount 0 so resources absent from the
	/// recipe stay grey; only a shortfall found by SetNeedItem disables merging again.
	/// </summary>
	public void OnDropInCard(int card_id, Dictionary<int, int[]> num_map, bool is_reset = true)
	{
		if (iCanSetCard == false)
		{
			return;
		}

		NGUITools.SetActiveSelf(showCard.gameObject, true);
		iCardID = card_id;
		showCard.InitCard(card_id);
		SetToCard();

		// Reward type 1 is a resource with a 1-based subtype, 4 is money, and 3 is a material card
		// whose subtype is its card id.
		GameComposeFormat tGCF = (GameComposeFormat)GameLoader.Instance().GetComposeFormats()[card_id];
		btnMerge.isEnabled = true;
		int ind_num = 0;
		//为材料界面重置数据
		for (int i = 0; i < 4; i++)
		{
			SetNeedItem(i, 0, BaseGameEngine.GetController().playerData.playResouce[i]);
		}
		SetNeedItem(4, 0, BaseGameEngine.GetController().playerData.money);

		foreach(GameReward rw in tGCF.requestItem)
		{
			if (rw.rewardType == 1)
			{
				// Subtype 1 maps to label and resource index 0.
				int rt = rw.rewardSubtype - 1;
				SetNeedItem(rt, rw.rewardAmount, BaseGameEngine.GetController().playerData.playResouce[rt]);
			}
			else if (rw.rewardType == 4)
			{
				SetNeedItem(4, rw.rewardAmount, BaseGameEngine.GetController().playerData.money);
			}
			else if (rw.rewardType == 3)
			{
				int c_amount = 0;
				// A card absent from num_map counts as zero owned, so all its slots turn red.
				if (num_map.ContainsKey(rw.rewardSubtype))
					c_amount = num_map[rw.rewardSubtype][0];

				SetNeedItem(5, rw.rewardAmount, c_amount, ind_num, rw.rewardSubtype);
				// Advances the slot cursor; requirements of 2 then 1 cards fill slots 0-1, then
				// slot 2.
				ind_num += rw.rewardAmount;
			}
		}

		// Hides the slots this recipe leaves unused.
		for (int i = ind_num; i < cardNeed.Length; i ++)
		{
			NGUITools.SetActive(cardNeed[i].gameObject, false);
		}

		CardTemplate t_gameCard = GameLoader.Instance().GetGameCard(iCardID);
		// Melt yield depends only on card quality; only resource rewards (type 1) are written, so
		// other labels stay grey at X0.
		GameReward[] tGR = GameLoader.Instance().GetDeomposeFormat(t_gameCard.quality);
		for (int i = 0; i < lblMeltNum.Length; i++)
		{
			lblMeltNum[i].text = "X0";
			lblMeltNum[i].color = new Color(0.5f, 0.5f, 0.5f);
		}
		if (tGR != null) 
		{
			for (int i = 0; i < tGR.Length; i++)
			{

				if (tGR[i].rewardType == 1)
				{
					lblMeltNum[tGR[i].rewardSubtype - 1].text = "X" + tGR[i].rewardAmount.ToString();
					lblMeltNum[tGR[i].rewardSubtype - 1].color = new Color(0.92f, 0.73f, 0.37f);
				}
			}
		}

		iCardCount = 0;
		if (num_map.ContainsKey(card_id))
			iCardCount = num_map[card_id][0];
		
		// The state before this drop decides whether the doors must open first.
		int last_state = iState;		
		if (iCardCount > 0)
		{
			// is_reset switches an owned card to melt, as does a drop while idle. Otherwise the current side is kept.
			if (is_reset || last_state == 0)
				iState = 2; //杀掉状态
			colScro.enabled = true;
			btnMelt.isEnabled = true;
		}
		else
		{
			// With no owned copy only composing is possible, so melting and panel dragging are
			// disabled.
			iState = 1; //锻造状态
			colScro.enabled = false;
			btnMelt.isEnabled = false;
		}
		// From idle the doors play forward first, and Update calls SetToState after 0.31 seconds.
		if (last_state == 0)
		{
			foreach (TweenPosition door in tweenDoors)
			{
				door.PlayForward();
			}
			iTimer = 0.31f;
			iNextFunc = SetToState;
		}
		else
		{
			SetToState();
		}
		
		#region Tutorial
		// Step 1 of the smelting tutorial is checked on every accepted drop.
		int teach_comp = BaseGameEngine.GetController().GetGuideStep((int)AutomaticBase.GuideStep.Smelting, 1);
		if (teach_comp==0)
		{
			string teammatetach = string.Format("T{0:D2}{1:D3}", 5, 8);
			GuildUI teachComp = BaseGameEngine.GetController().StartTeach(teammatetach);
			if(teachComp != null)
			{
				teachComp.SetEventHandler(null, null, null, null);
				teachComp.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
				teachComp.uiIndex = (int)AutomaticBase.GuideStep.Smelting;
				teachComp.uiBit = 1;
			}
		}
		#endregion
	}

	/// <summary>
	/// Melting goes straight through when no copies are owned or CheckDeckCardCount returns no
	/// entries; cancelling the dialog changes nothing.
	/// </summary>
	public void OnBtnMelt()
	{
		int[] card_ids = null;
		if (iCardCount > 0)
		{
			card_ids = BaseGameEngine.GetController().playerData.CheckDeckCardCount(iCardID, iCardCount);
		}
		
		if(card_ids == null || card_ids.Length <= 0)
		{
			SureMelt();
		}
		else
		{
			// 将要分解的卡牌已经加入卡组，确定后需将其移出卡组，并刷新卡组
			BaseGameEngine.ShowPop (Localization.Get ("S000038"), NGUIMessageBox.BoxType.MB_OK_CANCEL, Localization.Get ("OK"), delegate() 
			{
				SureMelt();
			}, Localization.Get ("CANCEL"), null);
		}
	}

	/// <summary>
	/// Disables the melt button and dragging before sending the request; OnForgeResult handles the
	/// reply.
	/// </summary>
	void SureMelt()
	{
		btnMelt.isEnabled = false;
		colScro.enabled = false;
		BaseGameEngine.GetController().OnDecompose(iCardID);
	}

	/// <summary>
	/// Spawns the melt effect under effectRoot and fades the shown card to transparent over half
	/// the effect's duration; the caller hooks the finish callback.
	/// </summary>
	GameObject ShowMelt()
	{
		GameObject tMelt = (GameObject)Instantiate(effectMeltPrefab);
		tMelt.transform.parent = effectRoot.transform;
		tMelt.transform.localPosition = effectMeltPos;
		tMelt.transform.localScale = Vector3.one;

		EffectDelegate tE = tMelt.GetComponent<EffectDelegate>();
		TweenAlpha.Begin(showCardWidget.gameObject, tE.duration / 2f, 0f);
		
		return tMelt;
	}

	/// <summary>
	/// Spawns one reward icon per decomposition reward, staggered by 0.1 seconds each. When the
	/// last icon's scale tween finishes, or at once if there are none, DecksUI.ForgeFinished is
	/// called, and a false result returns the panel to idle and clears the effects.
	/// </summary>
	void ShowGetRes(int aCardID, int aCount)
	{
		CardTemplate t_gameCard = GameLoader.Instance().GetGameCard(aCardID);
		GameReward[] tGR = GameLoader.Instance().GetDeomposeFormat(t_gameCard.quality);
		if (tGR == null || tGR.Length == 0)
		{
			if( !iDeckUI.ForgeFinished(aCardID, aCount, true))
			{
				iState = 0;
				SetToState();
				ClearMeltEffect();
			}
			return;
		}
		for (int i = 0; i < tGR.Length; i++)
		{
			GameObject tR = (GameObject)Instantiate(effectResPrefab);
			tR.transform.parent = effectRoot.transform;
			tR.transform.localPosition = Vector3.zero;
			tR.transform.localScale = Vector3.one;

			TownHallRewardUI trh = tR.GetComponent<TownHallRewardUI>();
			if(trh != null)
				trh.SetData(tGR[i], 30, false);

			int rewardtype = tGR[i].rewardSubtype - 1;
			// Only subtypes that match an info-bar label get a position tween toward it; the
			// others only scale in place.
			if (rewardtype >= 0 && rewardtype < PlayerInfoBar.instance.lblResourse.Length)
			{
				TweenPosition tTP = TweenPosition.Begin(tR, 0.6f, Vector3.zero);
				tTP.from = tR.transform.position;
				tTP.to = PlayerInfoBar.instance.lblResourse[rewardtype].transform.position;
				tTP.worldSpace = true;
				tTP.method = UITweener.Method.BounceOut;
				// Example: the third icon (i = 2) starts 0.2 seconds late.
				tTP.delay = i * 0.1f;
			}

			TweenScale tTS = TweenScale.Begin(tR, 0.6f, Vector3.zero);
			tTS.to = new Vector3(0.4f, 0.4f, 0.4f);
			tTS.delay = i * 0.1f;

			// Only the last icon reports completion; it starts last, and every icon's tween lasts
			// 0.6 seconds.
			if (i == tGR.Length - 1)
				tTS.SetOnFinished(()=>{
					if( !iDeckUI.ForgeFinished(aCardID, aCount, true))
					{
						iState = 0;
						SetToState();
						ClearMeltEffect();
					}
				});
		}
	}

	void ClearMeltEffect()
	{
		if(effectRoot != null)
		{
			// Walks the children from the last index down to the first.
			for (int i = effectRoot.transform.childCount -1; i >= 0; i --)
			{
				Destroy(effectRoot.transform.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// Checks each material card requirement; the first whose copies CheckDeckCardCount reports
	/// raises a single confirmation dialog and ends the method, otherwise composing starts at once.
	/// </summary>
	public void OnBtnMerge()
	{
		GameComposeFormat tGCF = (GameComposeFormat)GameLoader.Instance().GetComposeFormats()[iCardID];
		for(int i = 0; i < tGCF.requestItem.Length; i++)
		{
			GameReward gr = tGCF.requestItem[i];
			if (gr.rewardType == 3)
			{
				int c_id = gr.rewardSubtype;
				int c_count = tGCF.GetRequestCardCount(c_id);
				
				int[] card_ids = BaseGameEngine.GetController().playerData.CheckDeckCardCount(c_id, c_count);
				if(card_ids != null && card_ids.Length > 0)
				{
					// 用于合成的材料卡牌已经加入卡组，确定后需将其移出卡组，并刷新卡组
					BaseGameEngine.ShowPop(Localization.Get("S000040"), NGUIMessageBox.BoxType.MB_OK_CANCEL, Localization.Get("OK"), delegate() 
					{
						this.SureMerge();
					}, Localization.Get("CANCEL"), null);
					return;
				}
			}
		}
		
		SureMerge();
	}
	
	/// <summary>
	/// Sends the format id rather than the card id; the buttons stay disabled until the result
	/// brings the panel back to idle.
	/// </summary>
	void SureMerge()
	{
		GameComposeFormat tGCF = (GameComposeFormat)GameLoader.Instance().GetComposeFormats()[iCardID];
			
		btnMerge.isEnabled = false;
		colScro.enabled = false;

		BaseGameEngine.GetController().OnCompose(tGCF.formatID);
	}

	/// <summary>
	/// Spawns the merge effect and fades the card to EffectMergeAlpha, turning its art white from
	/// the black that SetToCard set for compose.
	/// </summary>
	GameObject ShowMerge()
	{
		GameObject tMerge = (GameObject)Instantiate(effectMergePrefab);
		tMerge.transform.parent = effectRoot.transform;
		tMerge.transform.localPosition = effectMergePos;
		tMerge.transform.localScale = Vector3.one;
		
		EffectDelegate tE = tMerge.GetComponent<EffectDelegate>();
		TweenAlpha.Begin(showCardWidget.gameObject, tE.duration/2f, EffectMergeAlpha);
		showCard.cardIllustration.color = Color.white;
		
		return tMerge;
	}

	/// <summary>
	/// Moves DecksUI's transfer card from the forge slot toward local zero while shrinking it to
	/// 0.35, then restores its scale and hides it.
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

	/// <summary>
	/// Picks the effect from the current iState, so iState must still hold the side used when the
	/// request was sent. Collects the cards consumed, materials for compose or the card itself for
	/// melt, and saves every deck that CheckDeckCardOut returns for them.
	/// </summary>
	public void OnForgeResult(int card_id, int count)
	{
		List<int> cardOut = new List<int>();

		if (iState == 1)
		{
			//锻造
			GameObject tmerge = ShowMerge();
			EffectDelegate tmerge_e = tmerge.GetComponent<EffectDelegate>();
            GameComposeFormat tGCF = (GameComposeFormat)GameLoader.Instance().GetComposeFormats()[card_id];
			string tCN = string.Empty;
			if (tGCF!=null)
			{
				CardTemplate tCT = GameLoader.Instance().GetGameCard(card_id);
				if (tCT!=null)
				{
					tCN = tCT.name;
				}
                for (int i = 0; i < tGCF.requestItem.Length; i++)
                {
                    if(tGCF.requestItem[i] != null && tGCF.requestItem[i].rewardType == (int)FormatRewardType.RT_Card)
                    {
                        cardOut.Add(tGCF.requestItem[i].rewardSubtype);
                    }
                }
			}
			// Blocks new drops and the DecksUI navigation buttons until the effect callback
			// enables them again.
			iCanSetCard = false;
			iDeckUI.friendCardButton.isEnabled = false;
			iDeckUI.decksButton.isEnabled = false;
			iDeckUI.backButton.isEnabled = false;
			tmerge_e.OnEffectFinished = delegate(GameObject aE) 
			{				
				// The compose path returns to idle after the effect whatever ForgeFinished
				// returns.
				iDeckUI.ForgeFinished(card_id, count, false);
				iDeckUI.friendCardButton.isEnabled = true;
				iDeckUI.decksButton.isEnabled = true;
				iDeckUI.backButton.isEnabled = true;
				
				iState = 0;
				SetToState();
				iCanSetCard = true;
				ResetCard(card_id);

				// The share prompt appears only for formats with isNeedShare, using the card name
				// gathered above.
				if(tGCF != null && tGCF.isNeedShare)
				{
					BaseGameEngine.ShowShare(1, Localization.Get("Share"), string.Format(Localization.Get("ShareCardMerge"), tCN), null);
				}
			} ;
		}
		else if (iState == 2)
		{
			cardOut.Add(card_id);
			//杀卡
			GameObject tMelt = ShowMelt();
			EffectDelegate tMelt_e = tMelt.GetComponent<EffectDelegate>();
			iCanSetCard = false;
			iDeckUI.friendCardButton.isEnabled = false;
			iDeckUI.decksButton.isEnabled = false;
			iDeckUI.backButton.isEnabled = false;
			tMelt_e.OnEffectFinished = delegate(GameObject aE) {
				// Melt completion continues in ShowGetRes, which decides whether to return to
				// idle.
				ShowGetRes(card_id, count);
				iDeckUI.friendCardButton.isEnabled = true;
				iDeckUI.decksButton.isEnabled = true;
				iDeckUI.backButton.isEnabled = true;
				iCanSetCard = true;
			} ;
		}

		// Runs right after the effect starts, not when it ends; in state 0 the list is empty.
		int[] out_ids = BaseGameEngine.GetController().playerData.CheckDeckCardOut(cardOut.ToArray());
		for(int i = 0; i < out_ids.Length; i ++)
			BaseGameEngine.GetController().OnSaveDeck(out_ids[i]);
	}

	/// <summary>
	/// Springs the panel for iState: state 1 to fraction 0, state 2 to fraction 1, idle to the
	/// centre 0.5, and idle also disables the controls, hides the card and plays the doors in
	/// reverse. Clearing the timer keeps a deferred call from running again.
	/// </summary>
	public void SetToState()
	{
		if (iState == 1)
		{
			MoveForgePanel(0f, 0f);
		}
		else if (iState == 2)
		{
			MoveForgePanel(1f, 0f);
		}
		else
		{
			btnMerge.isEnabled = false;
			btnMelt.isEnabled = false;
			colScro.enabled = false;
			NGUITools.SetActiveSelf(showCard.gameObject, false);
			MoveForgePanel(0.5f, 0f);
			
			foreach(TweenPosition door in tweenDoors) 
			{
				door.PlayReverse();
			}
		}
		SetToCard();
		iTimer = 0;
		iNextFunc = null;
	}

	/// <summary>
	/// Springs the scroll panel so its clip centre sits at fraction x between the content's left
	/// and right limits, and y between top and bottom; does nothing if the content has no width or
	/// height.
	/// </summary>
	public void MoveForgePanel(float x, float y)
	{
		UIPanel panel = scroPanel.GetComponent<UIPanel>();
		scroPanel.DisableSpring();

		Bounds b = scroPanel.bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y)
			return;
		
		// Calculate the offset
		Vector4 cr = panel.finalClipRegion;
		float hw = cr.z * 0.5f;
		float hh = cr.w * 0.5f;
		float left = (b.min.x + hw);
		float right = (b.max.x - hw);
		float bottom = (b.min.y + hh);
		float top = (b.max.y - hh);

		// Makes the horizontal range symmetric about zero, using the smaller magnitude. Example:
		// left -300 and right 100 become -100 and 100, so x 0.5 lands at 0.
		if (Mathf.Abs(left) > right) 
		{
						left = -right;
		}
		else if(Mathf.Abs(left) < right)
		{
			right = -left;
				}


		// Soft clipping widens the range by the softness on each side.
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}


		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		// Update the position
		Vector3 pos = scroPanel.transform.localPosition;
		// Shifts the panel by the gap between the current clip centre and the target, only on axes
		// the scroll view can move.
		if (scroPanel.canMoveHorizontally) pos.x += (cr.x - ox);
		if (scroPanel.canMoveVertically) pos.y += (cr.y - oy);
		// Init destroys this spring on the next reset.
		SpringPanel.Begin(scroPanel.gameObject, pos, 10f);
	}

	/// <summary>
	/// Caches the card widget and applies each side's look at full alpha: black art for compose,
	/// white for melt. Idle leaves the card untouched.
	/// </summary>
	public void SetToCard()
	{
		showCardWidget = showCard.GetComponent<UIWidget>();
		if (showCardWidget == null)
			showCardWidget = showCard.gameObject.AddComponent<UIWidget>();

		if (iState == 1)
		{
			showCardWidget.alpha = EffectMergeAlpha;
			showCard.cardIllustration.color = Color.black;
		}
		else if (iState == 2)
		{
			showCardWidget.alpha = EffectMergeAlpha;
			showCard.cardIllustration.color = Color.white;
		}
	}

	/// <summary>
	/// A drag that ends at negative x selects melt; any other position selects compose.
	/// </summary>
	void OnDragFinished()
	{
		if (scroPanel.transform.localPosition.x < 0)
		{
			iState = 2;
		}
		else
		{
			iState = 1;
		}
		
		SetToState();
	}

	public int GetLastState()
	{
		return iLastPUIState;
	}

	/// <summary>
	/// A zero timer means nothing is pending; otherwise iNextFunc runs once, when the timer crosses
	/// zero.
	/// </summary>
	void Update()
	{
		if (iTimer > 0)
		{
			iTimer -= Time.deltaTime;
			if (iTimer <= 0)
			{
				iTimer = 0;
				if (iNextFunc != null)
				{
					iNextFunc();
				}
			}
		}
	}
}
