/*
 * Town-hall screen with three tabs: rewards, system notices and code claim. InitUI marks the start
 * tab from attrs[0] and may start a tutorial. OnToggleChanged calls OnSelectType, which fades out
 * the old panel and fades in the new one. It rebuilds the reward or notice list from playerData,
 * and each row is a TownHallMessageUI wired back to CommandGetReward and ShowDetailCard. The claim
 * tab sends the entered code to the server in a coroutine, and iHttpState records its progress for
 * Update.
 */
using System.Collections;
using System.Collections.Generic;
using Unibill.Impl;
using UnityEngine;
using System;
public class TownHallUI : BaseContainerUI
{
	/// <summary>
	/// The order gives the tab indices 0, 1 and 2 used by TableType, tglType and tglInfo.
	/// </summary>
	public enum TownHallTableType
	{
		Reward,
		System,
		Claim
	}
	public const float SELECET_ANIMATION_DURING = 0.4f;
	public const float UNSELECET_ANIMATION_DURING = 0.2f;
	public UIToggle[] tglType;
	public GameObject[] tglInfo;
	public GameObject emptyInfo;
	public UILabel emptyInfoLab;
	public GameObject messagePrefab;
	public UIPanel listReward;
	public UIScrollView listRewardSV;
	public UITable listRewardTab;
	public UIPanel listNotice;
	public UIScrollView listNoticeSV;
	public UITable listNoticeTab;
	public UIPanel claimPanel;
	public UIInput claimInput;
	public UILabel claimInfo;
	public UIButton claimBtn;
	public GameUICard detailCard;
	public GameObject showRoot;
	public GameObject showEffectPrefab;
	/// <summary>
	/// -1 means no tab yet, so the first OnSelectType always runs the fade-in and list build.
	/// </summary>
	public int TableType = -1;
	/// <summary>
	/// 0 idle, 1 request in flight, 2 response popup shown; ClaimClosedWindow returns it to 0.
	/// </summary>
	private int iHttpState;
	
	private void OnEnable()
	{
	}
	
	public override void InitUI(params object[] attrs)
	{
		base.InitUI(attrs);
		TableType = -1;
		// attrs[0] must be a boxed int tab index, or the cast fails.
		this.tglType[(int)attrs[0]].startsActive = true;
		this.detailCard.onClickFunc = new UIEventForward.OnStandCallback(this.CloseDetailCard);
		this.InitTeach();
	}
	
	private void InitTeach()
	{
		// The tutorial starts only when guide slot 18, bit 0 returns 0.
		int guideStep = BaseGameEngine.GetController().GetGuideStep(18, 0);
		if (guideStep == 0)
		{
			// Formats as "T08001".
			string tId = string.Format("T{0:D2}{1:D3}", 8, 1);
			GuildUI guildUI = BaseGameEngine.GetController().StartTeach(tId);
			if (guildUI != null)
			{
				// The guide's first and second buttons switch to the notice and claim tabs before
				// it advances.
				guildUI.SetEventHandler(new EventDelegate.Callback(this.CheckToggle1), new EventDelegate.Callback(this.CheckToggle2), null, null);
				guildUI.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
				guildUI.uiIndex = 18;
				guildUI.uiBit = 0;
			}
		}
	}
	
	private void CheckToggle1()
	{
		this.tglType[1].value = true;
	}
	
	private void CheckToggle2()
	{
		this.tglType[2].value = true;
	}
	
	public override void DestroyUI()
	{
	}
	
	public void OnBtnBack()
	{
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_GAMESET, true, new object[]{0});
	}
	
	public override void SetLoadState(float load)
	{
	}
	
	public void OnToggleChanged()
	{
		// The first toggle found on wins, and later toggles are not checked.
		for (int i = 0; i < this.tglType.Length; i++)
		{
			if (this.tglType[i].value)
			{
				this.OnSelectType(i, false);
				return;
			}
		}
	}
	
	private void OnSelectType(int type, bool is_refresh = false)
	{
		// Picking the tab already open skips the fades and rebuild unless is_refresh is set.
		// TableType and the badges are still updated below.
		if (this.TableType != type || is_refresh)
		{
			// The old panel fades to 0 over 0.2 seconds and is deactivated when the fade ends.
			if (this.TableType == 0)
			{
				TweenAlpha tweenAlpha = TweenAlpha.Begin(this.listReward.gameObject, 0.2f, 0f);
				EventDelegate eventDelegate = new EventDelegate(delegate()
				{
					this.listReward.gameObject.SetActive(false);
				});
				tweenAlpha.SetOnFinished(eventDelegate);
			}
			else if (this.TableType == 1)
			{
				TweenAlpha tweenAlpha2 = TweenAlpha.Begin(this.listNotice.gameObject, 0.2f, 0f);
				EventDelegate eventDelegate2 = new EventDelegate(delegate()
				{
					this.listNotice.gameObject.SetActive(false);
				});
				tweenAlpha2.SetOnFinished(eventDelegate2);
			}
			else if (this.TableType == 2)
			{
				TweenAlpha tweenAlpha3 = TweenAlpha.Begin(this.claimPanel.gameObject, 0.2f, 0f);
				EventDelegate eventDelegate3 = new EventDelegate(delegate()
				{
					this.claimPanel.gameObject.SetActive(false);
				});
				tweenAlpha3.SetOnFinished(eventDelegate3);
			}
			if (type == 0)
			{
				// Activated before the fade so the tween can run. Alpha starts at 0 and rises to 1
				// over 0.4 seconds after a 0.1 second delay.
				this.listReward.gameObject.SetActive(true);
				TweenAlpha tweenAlpha4 = TweenAlpha.Begin(this.listReward.gameObject, 0.4f, 1f);
				tweenAlpha4.delay = 0.1f;
				tweenAlpha4.value = 0f;
				// Replaces any finish callback left on the reused tween, such as the deactivate
				// set when this panel last faded out.
				tweenAlpha4.SetOnFinished(new EventDelegate());
				this.CreateRewardList();
			}
			else if (type == 1)
			{
				this.listNotice.gameObject.SetActive(true);
				TweenAlpha tweenAlpha5 = TweenAlpha.Begin(this.listNotice.gameObject, 0.4f, 1f);
				tweenAlpha5.delay = 0.1f;
				tweenAlpha5.value = 0f;
				tweenAlpha5.SetOnFinished(new EventDelegate());
				this.CreateSystemList();
			}
			else if (type == 2)
			{
				this.claimPanel.gameObject.SetActive(true);
				TweenAlpha tweenAlpha6 = TweenAlpha.Begin(this.claimPanel.gameObject, 0.4f, 1f);
				tweenAlpha6.delay = 0.1f;
				tweenAlpha6.value = 0f;
				tweenAlpha6.SetOnFinished(new EventDelegate());
				// The claim tab has no list, so the empty-list notice is hidden.
				NGUITools.SetActive(this.emptyInfo, false);
			}
		}
		this.TableType = type;
		this.RefreshInfo();
	}
	
	private void RefreshInfo()
	{
		// The open tab's badge is always hidden. With 3 prizes while the notice tab is open, badge
		// 0 shows "3"; badges 1 and 2 are always hidden.
		for (int i = 0; i < this.tglInfo.Length; i++)
		{
			if (i == this.TableType && this.tglInfo[i] != null)
			{
				this.tglInfo[i].SetActive(false);
			}
			else if (i == 0)
			{
				int count = BaseGameEngine.GetController().playerData.townhallSysPrize.Count;
				if (count > 0)
				{
					this.tglInfo[i].SetActive(true);
					UILabel componentInChildren = this.tglInfo[i].GetComponentInChildren<UILabel>();
					if (componentInChildren != null)
					{
						componentInChildren.text = count.ToString();
					}
				}
				else
				{
					this.tglInfo[i].SetActive(false);
				}
			}
			else if (i == 1)
			{
				this.tglInfo[i].SetActive(false);
			}
			else if (i == 2)
			{
				this.tglInfo[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Creates one row under aList and links its drag to aSV. CommandGetReward is assigned after
	/// SetData, so the callback is set once the row has its mail.
	/// </summary>
	public void NewMail(Mail aMail, GameObject aMailPrefab, UITable aList, UIScrollView aSV, bool aReposition = true)
	{
		string text = string.Empty;
		GameObject gameObject = UnityEngine.Object.Instantiate(aMailPrefab) as GameObject;
		gameObject.transform.parent = aList.transform;
		gameObject.transform.localScale = Vector3.one;
		TownHallMessageUI component = gameObject.GetComponent<TownHallMessageUI>();
		if (component != null)
		{
			component.parentTable = aList;
			component.rewardCardDetail = new UIEventForward.OnStandCallback(this.ShowDetailCard);
			component.SetData(aMail);
			component.CommandGetReward = new TownHallMessageUI.CommandGetRewardDelegate(this.CommandGetReward);
		}
		UIDragScrollView component2 = gameObject.GetComponent<UIDragScrollView>();
		if (component2 != null)
		{
			component2.scrollView = aSV;
		}
	}
	
	public void CreateRewardList()
	{
		// Removes the old rows from the last child to the first, so the indexes stay valid.
		for (int i = this.listRewardTab.transform.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(this.listRewardTab.transform.GetChild(i).gameObject);
		}
		// Puts the panel offset and the vertical clip centre back to 0 so the new list starts at
		// the top.
		this.listReward.transform.localPosition = Vector3.zero;
		this.listReward.baseClipRegion = new Vector4(this.listReward.baseClipRegion.x, 0f, this.listReward.baseClipRegion.z, this.listReward.baseClipRegion.w);
		for (int i = 0; i < BaseGameEngine.GetController().playerData.townhallSysPrize.Count; i++)
		{
			this.NewMail(BaseGameEngine.GetController().playerData.townhallSysPrize[i], this.messagePrefab, this.listRewardTab, this.listRewardSV, true);
		}
		this.listRewardTab.repositionNow = true;
		// A one-time callback resets the scroll view after the table lays out, then removes
		// itself.
		this.listRewardTab.onReposition = delegate()
		{
			this.listRewardSV.ResetPosition();
			this.listRewardTab.onReposition = null;
		};
		if (BaseGameEngine.GetController().playerData.townhallSysPrize.Count <= 0)
		{
			NGUITools.SetActive(this.emptyInfo, true);
		}
		else
		{
			NGUITools.SetActive(this.emptyInfo, false);
		}
	}
	
	public void CreateSystemList()
	{
		for (int i = this.listNoticeTab.transform.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(this.listNoticeTab.transform.GetChild(i).gameObject);
		}
		this.listNotice.transform.localPosition = Vector3.zero;
		this.listNotice.baseClipRegion = new Vector4(this.listNotice.baseClipRegion.x, 0f, this.listNotice.baseClipRegion.z, this.listNotice.baseClipRegion.w);
		for (int i = 0; i < 1; i++)
		{
		}
		for (int i = 0; i < BaseGameEngine.GetController().playerData.townhallSysNotice.Count; i++)
		{
			this.NewMail(BaseGameEngine.GetController().playerData.townhallSysNotice[i], this.messagePrefab, this.listNoticeTab, this.listNoticeSV, true);
		}
		this.listNoticeTab.repositionNow = true;
		this.listNoticeTab.onReposition = delegate()
		{
			this.listNoticeSV.ResetPosition();
			this.listNoticeTab.onReposition = null;
		};
		if (BaseGameEngine.GetController().playerData.townhallSysNotice.Count <= 0)
		{
			NGUITools.SetActive(this.emptyInfo, true);
		}
		else
		{
			NGUITools.SetActive(this.emptyInfo, false);
		}
	}
	
	public void CommandGetReward(Mail aMail)
	{
		// The mail uId is a long and is cast to int for the engine call.
		BaseGameEngine.GetController().OnSendPrizeMessage((int)aMail.uId);
	}
	
	public void RemovedReward(int prizeId)
	{
		// Rebuilds the whole reward list instead of removing only the one row.
		this.CreateRewardList();
	}
	
	public void ShowDetailCard(GameObject obj)
	{
		GameUICard component = obj.GetComponent<GameUICard>();
		int cardId = component.GetCardId();
		// A negative card id opens no detail.
		if (cardId >= 0)
		{
			this.detailCard.InitCard(cardId);
			NGUITools.SetActive(this.detailCard.gameObject, true);
		}
	}
	
	public void CloseDetailCard(GameObject obj)
	{
		NGUITools.SetActive(this.detailCard.gameObject, false);
	}
	
	public void ShowReward(int prizeId)
	{
		for (int i = 0; i < this.listNoticeTab.transform.childCount; i++)
		{
			TownHallMessageUI component = this.listNoticeTab.transform.GetChild(i).GetComponent<TownHallMessageUI>();
			if (component != null && component.GetData().uId == (long)prizeId)
			{
				for (int j = component.rewardGrid.transform.childCount - 1; j >= 0; j--)
				{
				}
			}
		}
	}
	
	/// <summary>
	/// Coroutine. State 1 makes Update show the waiting popup. The code and the player uid are
	/// posted as a form to exchangecode.php on the engine's HTTP address. Every outcome opens a
	/// popup whose OK button resets the state to 0 through ClaimClosedWindow.
	/// </summary>
	private IEnumerator HTTPClaim()
	{
		this.iHttpState = 1;
		WWWForm form = new WWWForm();
		form.AddField("code", this.claimInput.value);
		string text = BaseGameEngine.GetController().playerData.uId.ToString("D");
		form.AddField("uid", text);
		string url = NetGameEngine.httpAddress + "exchangecode.php";
		WWW w = new WWW(url, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			BaseGameEngine.ShowPop(Localization.Get("ERR4014") + "\n(" + w.error + ")", 1, Localization.Get("OK"), new EventDelegate.Callback(this.ClaimClosedWindow), null, null, 0f);
		}
		else
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)MiniJSON.jsonDecode(w.text);
			// A null decode result, or a missing or null succ value, falls through to the ERR4013
			// popup.
			if (dictionary != null && dictionary.ContainsKey("succ") && dictionary["succ"] != null)
			{
				// Convert accepts whichever numeric type the JSON decoder produced. A succ of 0
				// shows ERR4100, and any other value n shows key "ERR" plus n, e.g. 7 gives "ERR7"
				// and "(code:7)".
				int num = Convert.ToInt32(dictionary["succ"]);
				if (num == 0)
				{
					BaseGameEngine.ShowPop(Localization.Get("ERR4100"), 1, Localization.Get("OK"), new EventDelegate.Callback(this.ClaimClosedWindow), null, null, 0f);
				}
				else
				{
					BaseGameEngine.ShowPop(string.Concat(new object[]
					{
						Localization.Get("ERR" + num),
						"\n(code:",
						num,
						")"
					}), 1, Localization.Get("OK"), new EventDelegate.Callback(this.ClaimClosedWindow), null, null, 0f);
				}
			}
			else
			{
				BaseGameEngine.ShowPop(Localization.Get("ERR4013") + "\n(code:4013)", 1, Localization.Get("OK"), new EventDelegate.Callback(this.ClaimClosedWindow), null, null, 0f);
			}
		}
		this.iHttpState = 2;
		yield break;
	}
	
	public void ClaimPrize()
	{
		base.StartCoroutine(this.HTTPClaim());
	}
	
	private void ClaimClosedWindow()
	{
		this.iHttpState = 0;
	}
	
	private void Update()
	{
		if (UnityEngine.Input.GetKeyUp(KeyCode.Escape) && base.IsNeedEscapeKey())
		{
			// Escape closes an open card detail first and leaves the screen only when none is
			// showing.
			if (this.detailCard.gameObject.activeSelf)
			{
				this.CloseDetailCard(this.detailCard.gameObject);
			}
			else
			{
				this.OnBtnBack();
			}
		}
		// While the claim tab is open and the request is in flight, the waiting popup is shown
		// again on every frame.
		if (this.TableType == 2)
		{
			if (this.iHttpState == 1)
			{
				BaseGameEngine.ShowPop(Localization.Get("S000023"), 0, null, null, null, null, 0f);
			}
			else if (this.iHttpState == 0)
			{
			}
		}
	}
}
