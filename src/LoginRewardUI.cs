/*
 * Lays out a row of upcoming login-reward cards from the loader's login table and animates the
 * claim of today's reward. Start calls CreatRewardList, which filters the table by the player's
 * loginTotialDays and loginCount, spawns cards under UITotialRoot, picks UICurrentReward and
 * highlights the card with the fewest days. ShowLoginReward then tweens the current card to the
 * show panel, fades and destroys it, and RefreshHighlightReward re-highlights the cards that
 * remain. UICurrentReward and UIAllReward are shared by every step, and a non-null UICurrentReward
 * makes ShowReward return early until the claim finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginRewardUI : MonoBehaviour
{
	public GameObject UITotialRoot;
	public GameObject UIRewardPrefab;
	public GameObject UIEffHlPrefab;
	public GameObject UIEffHlBackPrefab;
	public GameObject UIEffGetPrefab;
	public float UIRewardAreaWidth;
	public float UIRewardWidth;
	/// <summary>
	/// Gap between cards, computed in CreatRewardList so that the cards spread across
	/// UIRewardAreaWidth.
	/// </summary>
	float UIRewardInterval;
	public UIPanel UIShowRewardPanel;
	public UIPanel UIMaskPanel;
	public UILabel UITotialInfo;

	public int UIRewardShowMax = 5;

	public int UIRewardMoveDis = 120;

	public LoginRewardItemUI UIDailyReward;
	public LoginRewardItemUI UICurrentReward;
	public GameObject UICurrentRewardEffect;

	/// <summary>
	/// ShowReward does nothing while this is false, and CreatRewardList resets it to false.
	/// </summary>
	public bool isShow = false;

	public LoginRewardItemUI[] UIAllReward;
	public LoginRewardItemUI UIShowReward;

	void Start()
	{
		CreatRewardList();
		ShowLoginReward();
	}

	/// <summary>
	/// If the object is disabled mid-claim, the card being claimed is hidden and dropped so the
	/// next highlight pick can land elsewhere, and every card is sent back to its home position.
	/// </summary>
	void OnDisable()
	{
		if(UICurrentReward != null)
		{
			UICurrentReward.gameObject.SetActive(false);
			UICurrentReward = null;
			RefreshHighlightReward();
		}
		if(UICurrentRewardEffect != null)
		{
			UICurrentRewardEffect.SetActive(false);
		}
		if(UIAllReward != null)
		{
			for(int i = 0; i < UIAllReward.Length; i++)
			{
				if(UIAllReward[i] != null)
				{
					UIAllReward[i].ToHome(true);
				}
			}
		}
	}

	void Update()
	{
	}

	public void Init()
	{
		
	}

	/// <summary>
	/// Plays the claim animation only when CreatRewardList found an unclaimed card for today and
	/// that card is still active.
	/// </summary>
	public void ShowLoginReward()
	{
		if(UICurrentReward != null && UICurrentReward.gameObject.activeSelf)
		{
			PlayRewardEffect();
		}
	}

	void PlayRewardEffect()
	{
		MoveRewardToCenter();
	}

	/// <summary>
	/// Moves the card under UIShowRewardPanel and tweens it to the panel's centre over one second,
	/// after a one-second delay. Its own UIPanel, added in CreatRewardList, is lifted one above the
	/// show panel so it draws on top. Clearing onFinished inside the callback keeps the handler
	/// from running twice.
	/// </summary>
	void MoveRewardToCenter()
	{
		UICurrentReward.transform.parent = UIShowRewardPanel.transform;
		TweenPosition tTP = TweenPosition.Begin(UICurrentReward.gameObject, 1, Vector3.zero);
		tTP.SetOnFinished(delegate() {
			DestoryReward();
			tTP.onFinished.Clear();
		});
		tTP.delay = 1;

		UIPanel tPanel = UICurrentReward.GetComponent<UIPanel>();
		tPanel.depth = UIShowRewardPanel.depth + 1;
	}

	/// <summary>
	/// Spawns the get effect at this object's centre, then fades the claimed card to zero alpha
	/// over half a second. When the fade ends it destroys the card, clears UICurrentReward and runs
	/// the highlight pick again.
	/// </summary>
	void DestoryReward()
	{
		if(UIEffGetPrefab != null)
		{
			UICurrentRewardEffect = Instantiate(UIEffGetPrefab) as GameObject;
			UICurrentRewardEffect.transform.parent = transform;
			UICurrentRewardEffect.transform.localPosition = Vector3.zero;
			UICurrentRewardEffect.transform.localScale = Vector3.one;
		}
		TweenAlpha tTA = TweenAlpha.Begin(UICurrentReward.gameObject, 0.5f, 0);
		tTA.SetOnFinished(delegate() {
			Destroy(UICurrentReward.gameObject);
			UICurrentReward = null;
			RefreshHighlightReward();
			tTA.onFinished.Clear();
		});
	}
	
	public void ShowDailyReward()
	{
		
	}
	
	public void CreatRewardList()
	{
		UICurrentReward = null;
		LoginRewardItemUI tFirstLoginReward = null;
		GameLoginInfo[] tLoginInfo = GameLoader.Instance().GetLoginInfo();
		UITotialInfo.text = BaseGameEngine.GetController().playerData.loginTotialDays.ToString() + " " + Localization.Get("Days");
		GameLoginInfo tLoginInfoDaily = GameLoader.Instance().GetLoginInfoInstance(0);
		if(tLoginInfoDaily != null)
		{
			UIDailyReward.SetData(tLoginInfoDaily.Reward[0], 24, false);
		}
		int tRewardCount = GameLoader.Instance().GetLoginInfoCount(BaseGameEngine.GetController().playerData.loginTotialDays, BaseGameEngine.GetController().playerData.loginCount);
		List<GameLoginInfo> tLoginInfoList = new List<GameLoginInfo>();
		// Walks the table from its last entry down, skipping days already passed and skipping
		// today's entry once it is claimed (loginCount above 1 or negative). Entries past
		// UIRewardShowMax are skipped rather than ending the loop, so the list holds at most that
		// many entries, in reverse table order.
		for(int i = tLoginInfo.Length - 1; i >= 0; i--)
		{
			if(tLoginInfo[i].loginTotial < BaseGameEngine.GetController().playerData.loginTotialDays)
			{
				continue;
			}else if(tLoginInfo[i].loginTotial == BaseGameEngine.GetController().playerData.loginTotialDays && (BaseGameEngine.GetController().playerData.loginCount > 1 || BaseGameEngine.GetController().playerData.loginCount < 0))
			{
				continue;
			}
			if(tLoginInfoList.Count >= UIRewardShowMax)
			{
				continue;
			}
			tLoginInfoList.Add(tLoginInfo[i]);
		}
		tRewardCount = tLoginInfoList.Count;
		tLoginInfo = tLoginInfoList.ToArray();
		// With nothing to show, UIAllReward and isShow keep their previous values.
		if(tRewardCount <= 0)
		{
			return;
		}
		// Example: an area of 600 with 4 cards of width 100 gives 600 / 4 - 100 = 50, so the cards
		// step 150 apart.
		UIRewardInterval = UIRewardAreaWidth / tRewardCount - UIRewardWidth;
		UIAllReward = new LoginRewardItemUI[tLoginInfo.Length];
		UIShowReward = null;
		isShow = false;
		// Iterating the reversed list backwards restores table order. Each card's x comes from
		// UITotialRoot's child count, so with an empty root and a step of 150 the cards land at 0,
		// 150, 300 and 450.
		for(int i = tLoginInfo.Length-1; i >=0 ; i--)
		{
			GameObject tReward = Instantiate(UIRewardPrefab) as GameObject;
			tReward.transform.parent = UITotialRoot.transform;
			tReward.transform.localScale = Vector3.one;
			tReward.transform.localPosition = new Vector3((UITotialRoot.transform.childCount - 1) * (UIRewardWidth + UIRewardInterval), 0, 0);

			UIPanel tPanel = tReward.AddComponent<UIPanel>();
			// A lower array index draws higher: with a mask depth of 20, index 0 gets 5 and index
			// 2 gets 3, all below the mask.
			tPanel.depth = UIMaskPanel.depth - 15 - i;
			LoginRewardItemUI tRewardItem = tReward.GetComponent<LoginRewardItemUI>();
			if(tLoginInfo[i].Reward.Length > 1)
			{
				tRewardItem.SetData(tLoginInfo[i].Reward);
			}else
			{
				tRewardItem.SetData(tLoginInfo[i].Reward[0], 34, false);
			}
			tRewardItem.SetDays(tLoginInfo[i].loginTotial);
			tRewardItem.SetHomePosX((UITotialRoot.transform.childCount - 1) * (UIRewardWidth + UIRewardInterval));
			tRewardItem.SetCheckHome(true);
			tRewardItem.parent = this;
			UIAllReward[i] = tRewardItem;
			// The first card matching today's day count while loginCount is 0 or 1 becomes the
			// reward to claim. Setting loginCount to -1 marks it claimed, so IsNeedShow and later
			// rebuilds skip it.
			if(tLoginInfo[i].loginTotial == BaseGameEngine.GetController().playerData.loginTotialDays && BaseGameEngine.GetController().playerData.loginCount >= 0 && BaseGameEngine.GetController().playerData.loginCount <=1 && UICurrentReward == null)
			{
				UICurrentReward = tRewardItem;
				UICurrentReward.SetCheckHome(false);
				BaseGameEngine.GetController().playerData.loginCount = -1;

				tFirstLoginReward = tRewardItem;
			}
			else if(tFirstLoginReward == null)
			{
				// Otherwise the first card seen starts as the highlight, and any later card with
				// fewer days replaces it, even after the current reward was chosen.
				tFirstLoginReward = tRewardItem;
			}else if(tFirstLoginReward.Days > tRewardItem.Days)
			{
				tFirstLoginReward = tRewardItem;
			}
		}
		// The front effect sits one depth above the card background and the back effect one below,
		// both parented to the card so they move with it. IsShowAll is set only when nothing is
		// being claimed.
		if(tFirstLoginReward != null)
		{
			if(UIEffHlPrefab != null)
			{
				GameObject tEffHl = Instantiate(UIEffHlPrefab) as GameObject;
				UISetTexture tST = tEffHl.AddComponent<UISetTexture>();
				tST.depth = tFirstLoginReward.BGT.depth + 1;
				tEffHl.transform.parent = tFirstLoginReward.transform;
				tEffHl.transform.localPosition = Vector3.zero;
				tEffHl.transform.localScale = Vector3.one;
			}
			if(UIEffHlBackPrefab != null)
			{
				GameObject tEffHl = Instantiate(UIEffHlBackPrefab) as GameObject;
				UISetTexture tST = tEffHl.AddComponent<UISetTexture>();
				tST.depth = tFirstLoginReward.BGT.depth - 1;
				tEffHl.transform.parent = tFirstLoginReward.transform;
				tEffHl.transform.localPosition = Vector3.zero;
				tEffHl.transform.localScale = Vector3.one;
			}
			if(UICurrentReward == null)
			{
				tFirstLoginReward.IsShowAll = true;
			}
		}
	}
	
	/// <summary>
	/// Finds the child of UITotialRoot with the fewest days, keeping the first one found on ties.
	/// It adds the same highlight pair as CreatRewardList, but skips the card being claimed.
	/// </summary>
	void RefreshHighlightReward()
	{
		LoginRewardItemUI tFirstLoginReward = null;
		for(int i = 0; i < UITotialRoot.transform.childCount; i++)
		{
			LoginRewardItemUI tCheckItem = UITotialRoot.transform.GetChild(i).GetComponent<LoginRewardItemUI>();
			if(tCheckItem != null)
			{
				if(tFirstLoginReward != null)
				{
					if(tCheckItem.Days < tFirstLoginReward.Days)
					{
						tFirstLoginReward = tCheckItem;
					}
				}else
				{
					tFirstLoginReward = tCheckItem;
				}
			}
		}
		if(tFirstLoginReward != null && tFirstLoginReward != UICurrentReward)
		{
			if(UIEffHlPrefab != null)
			{
				GameObject tEffHl = Instantiate(UIEffHlPrefab) as GameObject;
				UISetTexture tST = tEffHl.AddComponent<UISetTexture>();
				tST.depth = tFirstLoginReward.BGT.depth + 1;
				tEffHl.transform.parent = tFirstLoginReward.transform;
				tEffHl.transform.localPosition = Vector3.zero;
				tEffHl.transform.localScale = Vector3.one;
			}
			if(UIEffHlBackPrefab != null)
			{
				GameObject tEffHl = Instantiate(UIEffHlBackPrefab) as GameObject;
				UISetTexture tST = tEffHl.AddComponent<UISetTexture>();
				tST.depth = tFirstLoginReward.BGT.depth - 1;
				tEffHl.transform.parent = tFirstLoginReward.transform;
				tEffHl.transform.localPosition = Vector3.zero;
				tEffHl.transform.localScale = Vector3.one;
			}
			if(UICurrentReward == null)
			{
				tFirstLoginReward.IsShowAll = true;
			}
		}
	}

	/// <summary>
	/// Cards before the chosen one in UIAllReward slide by UIRewardMoveDis and the rest go home;
	/// for example, choosing index 2 moves cards 0 and 1. A null or unlisted item leaves the index
	/// at 0, which sends every card home.
	/// </summary>
	public void ShowReward(LoginRewardItemUI aItem)
	{
		if(UICurrentReward != null || !isShow)
		{
			return;
		}
		int tIndex = 0;
		UIShowReward = aItem;
		if(UIShowReward != null)
		{
			for(int i = 0; i < UIAllReward.Length; i++)
			{
				if(UIShowReward == UIAllReward[i])
				{
					tIndex = i;
				}
			}
		}
		for(int i = 0; i < UIAllReward.Length; i++)
		{
			if(i < tIndex)
			{
				if(UIAllReward[i] != null)
				{
					UIAllReward[i].ToMove(UIRewardMoveDis);
				}
			}else
			{
				if(UIAllReward[i] != null)
				{
					UIAllReward[i].ToHome(false);
				}
			}
		}
	}

	/// <summary>
	/// Hands the detail board every table entry with a positive day count, each labelled by its day
	/// count. The entry matching the player's total days is preselected, or -1 is passed when none
	/// matches.
	/// </summary>
	public void ShowAllReward()
	{
		GameLoginInfo[] tLoginInfo = GameLoader.Instance().GetLoginInfo(true);
		List<GameLoginInfo> tLoginInfoList = new List<GameLoginInfo>();
		for(int i = 0; i < tLoginInfo.Length; i++)
		{
			if(tLoginInfo[i].loginTotial > 0)
			{
				tLoginInfoList.Add(tLoginInfo[i]);
			}
		}
		tLoginInfo = tLoginInfoList.ToArray();
		string[] tNames = new string[tLoginInfo.Length];
		GameReward[][] tRewards = new GameReward[tLoginInfo.Length][];
		int tShowIndex = - 1;
		for(int i = 0; i < tLoginInfo.Length; i++)
		{
			tNames[i] = tLoginInfo[i].loginTotial.ToString() + " " + Localization.Get("Days");
			tRewards[i] = tLoginInfo[i].Reward;
			if(tLoginInfo[i].loginTotial == BaseGameEngine.GetController().playerData.loginTotialDays)
			{
				tShowIndex = i;
			}
		}
		BoardUI.instance.detailUI.SetData(Localization.Get("Totial Days"), tNames, tRewards, tShowIndex, 3, 190, 138, false);
	}

	/// <summary>
	/// True only while today's reward is unclaimed (loginCount 0 or 1) and the loader has an entry
	/// for the player's total days.
	/// </summary>
	public bool IsNeedShow()
	{
		if(BaseGameEngine.GetController().playerData.loginCount != 1 && BaseGameEngine.GetController().playerData.loginCount != 0)
		{
			return false;
		}
		int tTotialDay = BaseGameEngine.GetController().playerData.loginTotialDays;
		GameLoginInfo tGLI = GameLoader.Instance().GetLoginInfoInstance(tTotialDay);
		if(tGLI != null)
		{
			return true;
		}
		return false;
	}
}
