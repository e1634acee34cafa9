/*
 * Fills a pull-down player profile panel from the controller's player data, and lets the player
 * page through owned card backs and VIP tiers. InitUI reads playerData once and sets every label,
 * texture, hero skill row, card-back preview and VIP page. It also seeds the iCardBackId and
 * iVipLevel indexes that the left/right handlers step through, so it must run before them.
 * PlayerInfoBar.ButtonClick calls InitUI each time the panel opens. Closing always goes through
 * TweenReverse, and isReverse blocks a second close while that tween is still playing.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using System.Linq;

public class PlayerInfo : MonoBehaviour {

	/// <summary>
	/// Cached by InitUI; the card-back methods read it without checking, so they depend on InitUI
	/// having run first.
	/// </summary>
	private GamePlayer		playerData;				// 玩家数据

// 玩家基本信息
	public UILabel			lblPlayerName;			// 玩家名称
	public UILabel			lblUID;					// 玩家UID
	public UITexture		texPlayerAvatar;		// 玩家头像
	public UIProgressBar	vipExp;					// 玩家VIP经验
	public UISprite			vipLevel;				// 玩家VIP
	public UILabel			lblPvpWins;				// PVP连胜场次
	public UILabel			lblHightestHeroLevel;	// 玩家最高英雄等级
	public UISprite			ladderGrade;			// 玩家天梯等级
	public UISprite			ladderGradeName;		// 玩家天梯等级
	public UILabel			lblTicketNum;			// 玩家票数
	
// 奥斯卡 英雄等级
	public UITexture[]				texHeroAvatar;	// 英雄头像
	public UIProgressBar[] 			expBar;			// 英雄经验进度条
	public UILabel[] 				lblReward;		// 英雄等级
	public UILabel[] 				lblLv;			// 英雄等级
	public Transform[]				skillsContainer;// 技能容器
	/// <summary>
	/// Row is hero slot (heroInfo key minus one), column is the child index inside that hero's
	/// skillsContainer.
	/// </summary>
	private PrepareSkillUI[,]		iSkillUIs;		// 技能列表
	
// Deck相关 宝箱 卡背 卡组
	public UIToggle[] tglType;
	public GameObject[] tglTypeDetail;


	/// <summary>
	/// Position inside playerData.cardBacks, not a card-back id; the id is
	/// playerData.cardBacks[iCardBackId].
	/// </summary>
	private int iCardBackId;						// 当前预览卡背序号
	public UIButton leftChoseBtn_CardBack;			// 预览卡背 选择上一个 按钮
	public UIButton rightChoseBtn_CardBack;			// 预览卡背 选择下一个 按钮
	public UILabel lblCardBackDesc;					// 预览卡背 描述
	public UITexture cardBack;						// 预览卡背 图片
	public GameObject carBackChooseBtn;				// 选择卡背按钮(选择卡背后隐藏）

	//Friend Card[添加好友卡片]
	public GameObject friendCardPanel;	//friend card panel
	public GameUICard friendCard;		//friend card
	public UILabel friendCardPoint;		//friend card
	public GameObject AddfriendCardBtn;
	

	//自动隐藏
	public PlayerInfoBar infoBar;
	/// <summary>
	/// True while a close may start; set false when a close begins and set back to true by
	/// TweenReverse's finish callback, so drags or Escape during the tween do nothing.
	/// </summary>
	private bool isReverse = true;
	private DecksUI ideck = null;	//Decks页面

	/// <summary>
	/// VIP tier shown on the detail page, kept within 0..10 by InitUI and the two paging methods.
	/// </summary>
	int iVipLevel;

	// vip 详细百科
	public UISprite vipLevelSpr;			// vip等级
	public UILabel vipExpAdd;				// vip可以提前
	public UILabel VipGoldAdd;				// vip可以额外得的金币
	public UILabel vipCardBoxNum;			// vip可以额外增加的卡组数
	public UILabel vipFriNum;				// vip可以额外增加的反馈
	public UILabel vipTicketNum;			// vip可以额外得到的票
	public UILabel vipFriCardUse;			// vip可以户使用的朋友卡
	public UILabel vipFriCardLevel;			// vip朋友卡的等级
	public UILabel vipFriCardDailyExp;		// vip每日朋友卡的经验
	public UITexture vipCardBack;			// vip卡背
	public Transform seed;					// vip卡背后的花

	public GameObject specialVip;			// 专属vip标识
	public UIButton leftChooseBtn_Vip;
	public UIButton rightChooseBtn_Vip;

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
	
	}

	void Update()
	{
		//按返回时收回卡组
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// While a guide overlay is shown, Escape leaves the panel as it is.
			if(GuildUI.shownedUI == true)
			{
				return;
			}
			
			OnBtnBack();
		}
	}

	/// <summary>
	/// 初始化玩家信息界面
	/// </summary>
	public void InitUI()
	{
		// Without a controller nothing is refreshed and every widget keeps its previous content.
		if(BaseGameEngine.GetController() != null)
		{
			playerData = BaseGameEngine.GetController().playerData;

			lblPlayerName.text = playerData.name;

			tglType[0].startsActive = true;

			// uid
			lblUID.text = "( UID: " + playerData.uId + " )";
			
			// vipLevel
			vipLevel.spriteName = "VIP_" + playerData.vipLevel;
			vipLevel.MakePixelPerfect();
			
			// avatar
			texPlayerAvatar.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("RTA/TA{0:D}", playerData.avatar));
			if(texPlayerAvatar.mainTexture == null)
			{
				texPlayerAvatar.mainTexture = GameLoader.Instance().LoadResTexture("RTA/RTATEMP");
			}
			
			// 天梯等级
			ladderGrade.spriteName = "TTlv_x_" + playerData.ladderGrade;
			ladderGradeName.spriteName = "TJlv_" + playerData.ladderGrade;
			ladderGradeName.MakePixelPerfect();
			
			//票
			if(playerData.GetTicketCount() != null)
			{
				int[] tickets = playerData.GetTicketCount();
				// The first count is shown plainly while it is below the second (3/5); once it
				// reaches the second it is wrapped in green markup (5/5).
				if(tickets[0] < tickets[1])
				{
					lblTicketNum.text = tickets[0] + "/" + tickets[1];
				}
				else
				{
					lblTicketNum.text = "[00FF00]" + tickets[0] + "[-]/" + tickets[1];
				}
			}

			//[Add:添加好友卡片]
			if(playerData.friendCard.cardID != 0)
			{
				// A non-zero friend card id shows the card panel and hides the add button; a zero
				// id does the reverse.
				friendCardPanel.SetActive(true);
				AddfriendCardBtn.SetActive(false);
				int cardID = friendCard.GetCardId();
				GameFriendCard friCard = BaseGameEngine.GetController().playerData.friendCard;
				if(cardID != friCard.cardID)
				{

				}
				friendCard.InitCard(friCard.cardID);
				if(GameLoader.Instance().GetComposeFormats().ContainsKey(friCard.cardID))
				{
					GameComposeFormat cardInfo = GameLoader.Instance().GetComposeFormats()[friCard.cardID] as GameComposeFormat;
					// Points below the card's friendCardTimes are shown in light blue, otherwise
					// in green, e.g. 2/5 blue and 5/5 green; if the card has no compose format,
					// the label keeps its earlier text.
					friendCardPoint.text = (friCard.cardPoint < cardInfo.friendCardTimes ? "[73E9FF]" : "[00ff00]") + friCard.cardPoint +"[-]/" + cardInfo.friendCardTimes;
				}
			}
			else
			{
				friendCardPanel.SetActive(false);
				AddfriendCardBtn.SetActive(true);
			}
			
			// 英雄头像
			for(int i=1; i<= texHeroAvatar.Length; i++)
			{
				// Hero avatars use 1-based names (TH1, TH2, ...) matching array slot i-1; a
				// missing texture falls back to TH1.
				texHeroAvatar[i-1].mainTexture = GameLoader.Instance().LoadResTexture(string.Format("RTA/TH{0:D}", i));
				if(texHeroAvatar[i-1].mainTexture == null)
				{
					texHeroAvatar[i-1].mainTexture = GameLoader.Instance().LoadResTexture("RTA/TH1");
				}
			}
			
			//  初始化 英雄技能
			iSkillUIs = new PrepareSkillUI[skillsContainer.Length, skillsContainer[0].childCount];
			for(int j=0; j<skillsContainer.Length; j++)
			{
				for(int k=0; k<skillsContainer[0].childCount; k++)
				{
					iSkillUIs[j,k] = skillsContainer[j].GetChild(k).GetComponent<PrepareSkillUI>();
				}
			}
			

			//战利品

			for(int i = 0; i < lblReward.Length; i++)
			{
				// Needs playResouce to have at least as many entries as lblReward.
				lblReward[i].text = string.Empty + playerData.playResouce[i];
			}

			
			// 英雄等级/经验
			foreach(KeyValuePair<int, GameHero> kvp in playerData.heroInfo)
			{
				// Key 0 carries the summary win count and highest hero level; keys 1 and up map to
				// hero slot key-1 in the label, bar, template and skill arrays.
				if(kvp.Key != 0)
				{
					lblLv[kvp.Key - 1].text = string.Format(Localization.Get("LV"), kvp.Value.heroLevel);
					//  英雄经验进度条 临时计算
					expBar[kvp.Key - 1].value = kvp.Value.heroExp / (kvp.Value.heroLevel * 30f);

					List<HeroTemplate> heroTempls = GameLoader.Instance().GetHeroList();
					int[] skills = heroTempls[kvp.Key - 1].skills;

					List<int> heroSkills = BaseGameEngine.GetController().playerData.heroInfo[kvp.Key].heroSkills;
					for(int i=0; i<skillsContainer[0].childCount; i++)
					{

						if(i < skills.Length)
						{
							iSkillUIs[kvp.Key-1, i].gameObject.SetActive(true);
							// Icons start at x = -143 and sit 50 units apart.
							iSkillUIs[kvp.Key-1, i].transform.localPosition = new Vector3(-143 + i * 50, 25, 0);
							Vector3 position = iSkillUIs[kvp.Key-1, skills.Length-1].transform.localPosition;
							// Once the last icon lies 200 or more units right of the first,
							// spacing shrinks to 200 / (skills.Length - 1), e.g. 6 skills gives 40
							// units, so the row spans 200.
							if (position.x - iSkillUIs[kvp.Key-1, 0].transform.localPosition.x >= 200)
							{
								float h;
								h = 200f / (skills.Length - 1);
								iSkillUIs[kvp.Key-1, i].transform.localPosition = new Vector3(-143f + i * h, 25, 0);

							}
							if(heroSkills == null)
							{
								// The third argument is 0 only for skills present in the hero's
								// learned list; it is 1 when the list is null or the skill is
								// absent.
								iSkillUIs[kvp.Key-1, i].SetSkill(skills[i], -2, 1);
							}
							else if(heroSkills.Contains(skills[i]))
							{
								iSkillUIs[kvp.Key-1, i].SetSkill(skills[i], -2, 0);
							}
							else
							{

								iSkillUIs[kvp.Key-1, i].SetSkill(skills[i], -2, 1);
							}
						}
						else
						{
							iSkillUIs[kvp.Key-1, i].gameObject.SetActive(false);
						}
						// With the collider off, icons on this panel don't react to clicks.
						iSkillUIs[kvp.Key-1, i].GetComponent<Collider>().enabled = false;
					}
				}
				// 获取英雄赛场次
				else if(kvp.Key == 0)
				{
					lblPvpWins.text = string.Empty + kvp.Value.winCount;
					lblHightestHeroLevel.text = string.Empty + kvp.Value.heroLevel;
				}
			}


			// 卡背数据
			iCardBackId = playerData.cardBacks.IndexOf( playerData.selectedCardBack );
			// If the selected back is not in the owned list, IndexOf returns -1, so the preview
			// starts at the first entry.
			if( iCardBackId < 0 )
			{
				iCardBackId = 0;
			}
			// An empty list gives a null texture, which the check below replaces with KP_1.
			cardBack.mainTexture = playerData.cardBacks.Count > 0 ? GameLoader.Instance().LoadResTexture("Card/KP_"+playerData.cardBacks[iCardBackId]) : null;
			if(cardBack.mainTexture == null)
			{
				cardBack.mainTexture = GameLoader.Instance().LoadResTexture("Card/KP_1");
			}
			carBackChooseBtn.SetActive(false);
			// Zero or one owned backs hide both arrows; otherwise the arrow that would step past
			// either end is hidden.
			if( playerData.cardBacks.Count <= 1 )
			{
				NGUITools.SetActiveSelf(leftChoseBtn_CardBack.gameObject, false);
				NGUITools.SetActiveSelf(rightChoseBtn_CardBack.gameObject, false);
			}
			else if( iCardBackId == 0 )
			{
				NGUITools.SetActiveSelf(leftChoseBtn_CardBack.gameObject, false);
				NGUITools.SetActiveSelf(rightChoseBtn_CardBack.gameObject, true);
			}
			else if( iCardBackId == playerData.cardBacks.Count - 1 )
			{
				NGUITools.SetActiveSelf(leftChoseBtn_CardBack.gameObject, true);
				NGUITools.SetActiveSelf(rightChoseBtn_CardBack.gameObject, false);
			}
			else
			{
				NGUITools.SetActiveSelf(leftChoseBtn_CardBack.gameObject, true);
				NGUITools.SetActiveSelf(rightChoseBtn_CardBack.gameObject, true);
			}
			// The empty-list case skips GetCardbackDesc, which would index cardBacks[0].
			lblCardBackDesc.text = playerData.cardBacks.Count > 0 ? GetCardbackDesc(iCardBackId) : string.Empty;


			//百科按钮的排布
			if(playerData.vipLevel == 0)
			{
				leftChooseBtn_Vip.gameObject.SetActive(false);
				rightChooseBtn_Vip.gameObject.SetActive(true);
			}
			else if(playerData.vipLevel == 10)
			{
				leftChooseBtn_Vip.gameObject.SetActive(true);
				rightChooseBtn_Vip.gameObject.SetActive(false);
			}
			else
			{
				leftChooseBtn_Vip.gameObject.SetActive(true);
				rightChooseBtn_Vip.gameObject.SetActive(true);
			}

			InitTeach();

			// Paging starts from the player's own level, clamped to the 0..10 range the paging
			// methods keep.
			iVipLevel = playerData.vipLevel;
			if(iVipLevel < 0)
			{
				iVipLevel = 0;
			}else if(iVipLevel > 10)
			{
				iVipLevel = 10;
			}
			ShowVipDetail(GameLoader.Instance().GetVIPInstance(playerData.vipLevel));
			// Fraction of the current level's UpdateExp; level 10 is always shown full.
			vipExp.value = ((float)playerData.vipExp / (float)(GameLoader.Instance().GetVIPInstance(playerData.vipLevel).UpdateExp));
			if(playerData.vipLevel == 10)
			{
				vipExp.value = 1;
			}
		}
	}

	private string GetCardbackDesc( int b_id )
	{
		// b_id is a list index; the text is the localized KPBS_<id> entry if one exists, otherwise
		// empty, followed by a space and the S000036 text.
		int cardback = playerData.cardBacks[b_id];
		string lock_title = Localization.Get("S000036");
		string lock_content = string.Empty;
		if( Localization.Exists("KPBS_"+cardback) )
		{
			lock_content = Localization.Get("KPBS_"+cardback);
		}
		return lock_content + " " + lock_title;
	}

	/// <summary>
	/// 点击进行牌组页面切换的方法
	/// </summary>
	public void OnToggleChanged()
	{

		// tglType and tglTypeDetail are parallel arrays; each detail object's active state follows
		// its toggle.
		for(int i = 0; i < tglType.Length; i++)
		{

			if(tglType[i].value == false)
			{
				tglTypeDetail[i].SetActive(false);
			}
			else
			{
				tglTypeDetail[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// 卡背预览切换后刷新显示
	/// </summary>
	/// <param name="index">切换前的卡背序号</param>
	private void SelectCardBackIndex(int index)
	{
		// The caller has already stepped iCardBackId; index is the old value, and nothing changes
		// when they match. Overshoot is clamped here, e.g. three backs, at index 2, pressing right
		// gives 3, which is clamped back to 2 with the right arrow hidden.
		if(iCardBackId != index)
		{
			MusicController.Play("SU3");
			if( iCardBackId <= 0 )
			{
				iCardBackId = 0;
				leftChoseBtn_CardBack.gameObject.SetActive(false);
			}
			else
			{
				leftChoseBtn_CardBack.gameObject.SetActive(true);
			}
			if( iCardBackId >= playerData.cardBacks.Count - 1 )
			{
				iCardBackId = playerData.cardBacks.Count - 1;
				rightChoseBtn_CardBack.gameObject.SetActive(false);
			}
			else
			{
				rightChoseBtn_CardBack.gameObject.SetActive(true);
			}
			lblCardBackDesc.text = GetCardbackDesc(iCardBackId);
			cardBack.mainTexture = GameLoader.Instance().LoadResTexture("Card/KP_"+playerData.cardBacks[iCardBackId]);
			if(cardBack.mainTexture == null)
			{
				cardBack.mainTexture = GameLoader.Instance().LoadResTexture("Card/KP_1");
			}
			// The choose button appears only when the previewed back differs from the one in use.
			if( playerData.cardBacks[iCardBackId] == playerData.selectedCardBack )
			{	// 若已是当前卡背则隐藏  选择
				carBackChooseBtn.SetActive(false);
			}
			else
			{
				carBackChooseBtn.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 卡背预览向左选择
	/// </summary>
	public void selectCardBack_Left()
	{
		// The old index is kept so SelectCardBackIndex can tell whether the step moved the
		// preview.
		int previous = iCardBackId;
		iCardBackId = previous - 1;
		SelectCardBackIndex(previous);
	}

	/// <summary>
	/// 卡背预览向右选择
	/// </summary>
	public void selectCardBack_Right()
	{
		int previous = iCardBackId;
		iCardBackId = previous + 1;
		SelectCardBackIndex(previous);
	}

	/// <summary>
	/// 预览状态，点击选择此卡背为当前
	/// </summary>
	public void selectCardBack()
	{
		MusicController.Play("SU3");
		carBackChooseBtn.SetActive(false);
		// Commits the previewed back through the controller; the choose button is hidden at once.
		int cardback = playerData.cardBacks[ iCardBackId ];
		BaseGameEngine.GetController().OnSelectCardBack( cardback );
	}

	/// <summary>
	/// 向上滑动卡组收起
	/// </summary>
	/// <param name="delta"></param>
	protected void OnDrag(Vector2 delta)
	{
		// One drag event with a vertical delta of 45 or more closes the panel, at most once until
		// the close tween finishes.
		if (isReverse && delta.y >= 45)
		{
			TweenReverse();
			isReverse = false;
		}
	}

	protected void OnDragOver()
	{

	}

	/// <summary>
	/// 跳转到朋友卡
	/// </summary>
	public void SetFriCard()
	{
		// Closes this panel, then opens the decks screen with 1280 as its argument, and logs the
		// jump.
		TweenReverse();
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_DECKS, true, new object[] { 1280 });
		EventTracking.Event(EventTracking.GameEvent.InfoPanelToFriCard);
	}

	
	/// <summary>
	/// 动画返回
	/// </summary>
	private void TweenReverse()
	{
		TweenPosition tp = GetComponent<TweenPosition>();
		// Plays the panel and bar border tweens backward and calls the bar's ButtonClick so the
		// bar's open/closed counter flips; when the panel tween finishes, closing is allowed again
		// and the first tab is reselected.
		tp.PlayReverse();
		PlayerInfoBar.instance.border.GetComponent<TweenPosition>().PlayReverse();
		PlayerInfoBar.instance.ButtonClick();
		tp.SetOnFinished(delegate()
		{
			isReverse = true;
			tglType[0].value = true;
		});
	}

	/// <summary>
	/// 按返回回收卡组
	/// </summary>
	private void OnBtnBack()
	{
		if(isReverse)
		{
			// Escape closes the panel only while its local y is below 900 and no close is already
			// running.
			if (gameObject.GetComponent<Transform>().localPosition.y < 900 )
			{
				TweenReverse();
				isReverse = false;
			}
		}
	}

	//--------------------------------
	//				引导处理
	//--------------------------------
	private void InitTeach()
	{
		// Only when the panel's world y is at most 10. When guide step (9, 1) returns 0 and the
		// first tab is on, the guide "T10003" starts ("T{0:D2}{1:D3}" with 10 and 3), and its
		// callback is SetFriCard.
		if (gameObject.transform.position.y <= 10f)
		{
			int index = BaseGameEngine.GetController().GetGuideStep(9, 1);
			if (index == 0 && tglType[0].value)
			{
				string nextUI = string.Format("T{0:D2}{1:D3}", 10, 3);
				GuildUI guildUI = BaseGameEngine.GetController().StartTeach(nextUI);
				if (guildUI != null)
				{
					guildUI.SetEventHandler(null, new EventDelegate.Callback(SetFriCard), null, null);
					guildUI.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
					guildUI.uiIndex = 9;
					guildUI.uiBit = 1;
				}
			}

		}
	}


	//vip 信息
	public void ShowVipInfoLeft()
	{
		MusicController.Play("SU3");
		// Steps down one tier and stops at 0.
		iVipLevel--;
		if(iVipLevel < 0)
		{
			iVipLevel = 0;
		}
		ShowVipDetail(GameLoader.Instance().GetVIPInstance(iVipLevel));
	}

	public void ShowVipInforight()
	{
		MusicController.Play("SU3");
		// Steps up one tier and stops at 10.
		iVipLevel++;
		if(iVipLevel > 10)
		{
			iVipLevel = 10;
		}
		ShowVipDetail(GameLoader.Instance().GetVIPInstance(iVipLevel));
	}

	//显示VIP详细信息
	private void ShowVipDetail(GameVIP vip)
	{

		// The arrows follow the tier being displayed, not the player's own tier.
		if(vip.Level == 0)
		{
			leftChooseBtn_Vip.gameObject.SetActive(false);
			rightChooseBtn_Vip.gameObject.SetActive(true);
		}
		else if(vip.Level == 10)
		{
			leftChooseBtn_Vip.gameObject.SetActive(true);
			rightChooseBtn_Vip.gameObject.SetActive(false);
		}
		else
		{
			leftChooseBtn_Vip.gameObject.SetActive(true);
			rightChooseBtn_Vip.gameObject.SetActive(true);
		}

		vipLevelSpr.spriteName = vip.Icon;
		vipLevelSpr.MakePixelPerfect();
		vipExpAdd.text			= string.Format(Localization.Get("IN000001"), vip.Exp);
		VipGoldAdd.text			= string.Format(Localization.Get("IN000002"), vip.Cash);
		vipCardBoxNum.text		= string.Format(Localization.Get("IN000003"), vip.DeckMax);
		vipFriNum.text			= string.Format(Localization.Get("IN000004"), vip.FriendMax);
		vipTicketNum.text		= string.Format(Localization.Get("IN000005"), vip.Task);
		vipFriCardUse.text		= string.Format(Localization.Get("IN000006"), vip.FriendCardUse);
		vipFriCardLevel.text	= string.Format(Localization.Get("IN000007"), Localization.Get("CQ" + vip.FriendCardSet));
		vipFriCardDailyExp.text = string.Format(Localization.Get("IN000008"), vip.FriendCardDailyMax);
		// The texture number is CardBack + 1, e.g. CardBack 0 loads KP_1; a missing texture also
		// falls back to KP_1.
		vipCardBack.mainTexture	= GameLoader.Instance().LoadResTexture("Card/KP_" + (vip.CardBack + 1));
		if(vipCardBack.mainTexture == null)
		{
			vipCardBack.mainTexture = GameLoader.Instance().LoadResTexture("Card/KP_1");
		}
	


		// The exclusive VIP marker is shown for every tier above 0.
		if(vip.Level <= 0)
		{
			specialVip.SetActive(false);
		}
		else
		{
			specialVip.SetActive(true);
		}
	}

}
