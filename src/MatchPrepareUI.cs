/*
 * Drives a pre-match screen where the player picks a deck and one of its hero's skills, then
 * starts a match. InitUI reads the player's decks and preselects the first one whose validState is
 * 0. For ladder game types it shows the ladder-type toggles and grade, and it may launch a guide
 * script. Selecting a deck refreshes the skill slots, and the refresh resets the skill choice to
 * slot 0; the chosen deck and skill indexes are shared state that StartBattle reads. For plot and
 * instance games, the battle button first opens the friend-card list when friend cards exist, and
 * a story plot may play before the choices go to the controller.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MatchPrepareUI : PrepareSkillParent {
	/// <summary>
	/// Index into playerData.decks of the chosen deck, negative when none. The -2 set in InitUI
	/// differs from -1 and from any valid index, so the first OnSelectDeck call always passes its
	/// change check.
	/// </summary>
	int iSelDeck;
	/// <summary>
	/// Index into iSkillUIs of the highlighted slot, starting at -2 for the same reason as
	/// iSelDeck.
	/// </summary>
	int iSelSkill;
	int iGameType;
	int iStory;
	int iPageStart;
	/// <summary>
	/// Horizontal drag distance summed since OnDPDragStart.
	/// </summary>
	float iDragDeltaX;
	
	public UITexture selHead;
	public UILabel selName;
	public UIButton btnBattle;
	public GameObject toggleType;
	public UIToggle[] tglType;

	//friendCard tween
	public TweenPosition showFriendTween;
	/// <summary>
	/// Whether the friend-card panel is open; both OnBtnStartBattle and OnBtnBack branch on it.
	/// </summary>
	public bool showFriend = false;
	public Transform skillsContainer;
	public Transform decksContainer;
	public Transform friendCardContainer;
	public PrepareFriendCardListUI friendCardList;

	public UISprite	sprGrade;
	public UILabel	lblGrade;

	public PrepareDeckListUI deckUI;

	/// <summary>
	/// One entry per child of skillsContainer, in child order, so slot i shows entry i of the
	/// hero's skill list.
	/// </summary>
	PrepareSkillUI[] iSkillUIs;
	
	//skill detail
	public GameObject detailSkillShow;
	public UITexture detailSkillTex;
	public UILabel detailSkillName;
	public UILabel detailSkillDesc;
	public UILabel detailUnlockInfo;
	public UISprite skillArrow;

	public UIToggle recoder;

	/// <summary>
	/// attrs[0] must be the game type and attrs[1] the story id, both boxed ints, because they are
	/// cast directly.
	/// </summary>
	public override void InitUI(params object[] attrs)
	{
		iPageStart = -1;
		iDragDeltaX = 0.0f;
		base.InitUI(attrs);		
		iGameType = (int)attrs[0];
		iStory = (int)attrs[1];
		iSelDeck = -2;
		iSelSkill = -2;
		List<GameDeck> tDecks = BaseGameEngine.GetController().playerData.decks;
		bool tNoneUse = true;
				
		// Filled before any deck is selected, because OnSelectDeck calls RefreshSkill, which reads
		// these slots.
		iSkillUIs = new PrepareSkillUI[skillsContainer.childCount];
		for (int i=0; i<skillsContainer.childCount; ++i) {
			iSkillUIs[i] = skillsContainer.GetChild(i).GetComponent<PrepareSkillUI>();
		}
		
		//first page
		ResetDeckUIPage(0);	
		deckUI.StartShow(deckUI.scrollPageBG.transform);
		deckUI.SetClickFunc(OnSelectDeck);
		for(int i=0; i<tDecks.Count; ++i) {
			if(tDecks[i].validState == 0) {
				deckUI.OnSetDeck(tDecks[i].id);
				tNoneUse = false;
				break;
			}
		}
		// With no usable deck, OnSelectDeck(-1) disables the battle button and hides the skill
		// slots.
		if(tNoneUse) {
			OnSelectDeck(-1);
		}
		
		if( iGameType == (int)BaseGameEngine.MATCH_GAME.STARLADDER 
		   || iGameType == (int)BaseGameEngine.MATCH_GAME.RANKLADDER) {
			// RANKLADDER starts toggle 0 active and STARLADDER toggle 1, the same mapping
			// OnToggleChanged reads back.
			if(iGameType == (int)BaseGameEngine.MATCH_GAME.RANKLADDER) {
				tglType[0].startsActive = true;
			} else {
				tglType[1].startsActive = true;
			}
			
			toggleType.gameObject.SetActive(true);
			sprGrade.spriteName = "TTlv_x_"+BaseGameEngine.GetController().playerData.ladderGrade;
			lblGrade.text =  ""+ BaseGameEngine.GetController().playerData.ladderGrade;
			
			int iStep = BaseGameEngine.GetController().GetGuideStep(
				(int)GuildUI.GUIDE_PARENT.UNLOCK_LADDER, 
				(int)GuildUI.GUIDE_CHILD.ENTER_LADDER);
			if( iStep < 1) {
				// The format pads the parent id to two digits and the step to three, so a parent
				// value of 5 would give "T05001".
				string tScript = string.Format("T{0:D2}{1:D3}", 
				                               (int)GuildUI.GUIDE_PARENT.UNLOCK_LADDER, 
				                               1);
				GuildUI tGuild = BaseGameEngine.GetController().StartTeach(tScript);
				if(tGuild != null) {
					// Unlike the welcome guide below, this guide registers no handlers.
					tGuild.SetEventHandler(null, null, null, null);
					tGuild.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
					tGuild.uiIndex = (int)GuildUI.GUIDE_PARENT.UNLOCK_LADDER;
					tGuild.uiBit = (int)GuildUI.GUIDE_CHILD.ENTER_LADDER;
				}
			}
		} else {
			
			int iStep = BaseGameEngine.GetController().GetGuideStep(
				(int)GuildUI.GUIDE_PARENT.WELCOME, 
				(int)GuildUI.GUIDE_CHILD.PVP_DECK);
			
			// Only an exact step of 0 starts the guide, and its script name is built from the
			// literal 3, giving "T03001".
			if( iStep == 0) {
				string tScript = string.Format("T{0:D2}{1:D3}", 
				                               3, 
				                               1);
				GuildUI tGuild = BaseGameEngine.GetController().StartTeach(tScript);
				if(tGuild != null) {
					// The guide's first handler is OnBtnStartBattle, so it can trigger the battle
					// button flow.
					tGuild.SetEventHandler(this.OnBtnStartBattle, null, null, null);
					tGuild.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
					tGuild.uiIndex = (int)GuildUI.GUIDE_PARENT.WELCOME;
					tGuild.uiBit = (int)GuildUI.GUIDE_CHILD.PVP_DECK;
				}
			}
		}
		
		friendCardList.Init();
		NGUITools.SetActive(friendCardContainer.gameObject, false);
		NGUITools.SetActive(detailSkillShow, false);

		// Any nonzero stored value turns the toggle on; OnTglRecoder writes it back as 1 or 0.
		if(recoder != null)
			recoder.value = PlayerPrefs.GetInt("recoder", 0) == 0 ? false : true;

		showFriend = false;
	}
	
	public void OnDPDragStart()
	{
		iDragDeltaX = 0.0f;	
	}
	
	public void OnDPDrag(Vector2 delta)
	{
		iDragDeltaX += delta.x;	
	}
	
	public void OnDPDragEnd()
	{
		// A net drag beyond 300 units left moves forward a page and beyond 300 right moves back;
		// anything shorter is ignored.
		if(iDragDeltaX < -300.0f) {
			OnDecksUIPageInc();
		} else if(iDragDeltaX > 300.0f) {
			OnDecksUIPageDec();
		}
	}
	
	public void OnDecksUIPageDec()
	{
	}
	
	public void OnDecksUIPageInc()
	{
	}
	
	void ResetDeckUIPage(int ps) {
	}
	
	/// <summary>
	/// Hides the slots when no deck is chosen. Otherwise it takes the deck's hero id, reads that
	/// hero's template skills at index hero-1 of GetHeroList, and reads the unlocked list from
	/// heroInfo[hero].
	/// </summary>
	void RefreshSkill() {
		List<int> lGkills;
		if( iSelDeck < 0 )
		{
			NGUITools.SetActive(skillsContainer.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(skillsContainer.gameObject, true);
			int iHeroId = BaseGameEngine.GetController().playerData.decks[iSelDeck].hero;
			List<HeroTemplate> lHeroes = GameLoader.Instance().GetHeroList();
			int[] lSkills = lHeroes[iHeroId-1].skills;
			lGkills = BaseGameEngine.GetController().playerData.heroInfo[iHeroId].heroSkills;

			for(int i=0; i<iSkillUIs.Length; ++i) 
			{
				// A slot past the end of the hero's skill list is cleared with skill -1 and
				// hidden.
				if( i < lSkills.Length ) // hero has skill
				{
					NGUITools.SetActive(iSkillUIs[i].gameObject, true);
					// With no unlocked list, every skill is set with 0, the same value an unlocked
					// skill gets; a skill missing from an existing list gets 1.
					if( lGkills == null )  // hero not yet unlock skills
					{
						iSkillUIs[i].SetSkill(lSkills[i], i, 0, this);
					}
					else 
					{
						if( lGkills.Contains(lSkills[i]) )
						{
							iSkillUIs[i].SetSkill(lSkills[i], i, 0, this);
						}
						else
						{
							iSkillUIs[i].SetSkill(lSkills[i], i, 1, this);
						}
					}
				}
				else 
				{
					iSkillUIs[i].SetSkill(-1, i, 1, this);
					NGUITools.SetActive(iSkillUIs[i].gameObject, false);
				}
			}
			
			// Each refresh selects slot 0.
			OnSelectSkill(0);
		}
	}

	public void OnSelectDeck(int deck_id) {
		// Reselecting the current deck does nothing, so the skill slots are not rebuilt.
		if(iSelDeck != deck_id) {
			iSelDeck = deck_id;
			if(deck_id < 0) {
				btnBattle.isEnabled = false;
				selName.text = string.Empty;
			} else {
				btnBattle.isEnabled = true;
				GameDeck tNowUse = BaseGameEngine.GetController().playerData.decks[iSelDeck];
				int tHead = tNowUse.hero;
				// Hero ids outside 1 to 30 use head 30; hero 0, for example, loads "RTA/TH30", and
				// a missing texture falls back to "RTA/TH1".
				if(tHead <= 0 || tHead > 30){
					tHead = 30;
				}
				this.selHead.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("RTA/TH{0:D}", tHead));
				if(this.selHead.mainTexture == null) {
					this.selHead.mainTexture = GameLoader.Instance().LoadResTexture("RTA/TH1");
				}
				selName.text = tNowUse.name;				
			}
			RefreshSkill();
		}
	}
	
	public override void OnSelectSkill(int skill_id)
	{
		if(iSelSkill != skill_id) {
			iSelSkill = skill_id;
			// Every slot gets the selected index so each can update its own highlight.
			for(int i=0; i<iSkillUIs.Length; ++i) {
				iSkillUIs[i].SetSelct(iSelSkill);
			}
		}
	}

	public void OnShowFriendCard(bool aIsShow)
	{
		// showFriend changes even while the tween is running, but the container and the tween are
		// only touched when the tween is idle.
		if(showFriend != aIsShow)
		{
			showFriend = aIsShow;
			if(!showFriendTween.enabled)
			{
				NGUITools.SetActive(friendCardContainer.gameObject, showFriend);
				if(showFriend)
				{
					showFriendTween.Play(true);
				}
				else
				{
					showFriendTween.Play(false);
				}
			}
		}
	}

	public void OnBtnStartBattle()
	{
		if(iGameType == (int)BaseGameEngine.MATCH_GAME.PLOT 
		   || iGameType == (int)BaseGameEngine.MATCH_GAME.INSTANCE)
		{
			// First press in plot or instance mode with friend cards available only opens the
			// list; the next press, with showFriend true, goes on.
			if(!showFriend && friendCardList.haveFriendCard)
			{
				this.OnShowFriendCard(true);
				return;
			}
		}
		MusicController.Play("SU7", 1);
		if(iGameType == (int)BaseGameEngine.MATCH_GAME.PLOT 
		   || iGameType == (int)BaseGameEngine.MATCH_GAME.INSTANCE)
		{
			GameInstanceItem tStory = (GameInstanceItem)GameLoader.Instance().GetStoryInstance(iStory);
			// A plot plays only when the story has at least two plot entries, plots[1] is
			// positive, and it resolves to a plot instance.
			if(tStory != null && tStory.plots != null 
			   && tStory.plots.Length > 1 && tStory.plots[1] > 0
			   && GameLoader.Instance().GetPlotInstance(tStory.plots[1]) != null)
			{
				// A temporary holder with its own UIPanel at UI_GUILD-10 hosts the plot, and the
				// talk panel is set to UI_GUILD-9 so it draws above it.
				GameObject tPP = new GameObject();
				tPP.transform.parent = BaseGameEngine.GetController().uiLayer;
				tPP.transform.localPosition = Vector3.zero;
				tPP.transform.localScale = Vector3.one;
				UIPanel tPanel = tPP.AddComponent<UIPanel>();
				tPanel.depth = (int)BaseGameEngine.UI_SET.UI_GUILD - 10;
				
				GameObject tObj = Resources.Load<GameObject>("Prefabs/Plot");
				GameObject tNGuideUI = Instantiate(tObj) as GameObject;
				tNGuideUI.transform.parent = tPP.transform;
				tNGuideUI.transform.localPosition = Vector3.zero;
				tNGuideUI.transform.localScale = Vector3.one;

				PlotUI tPlot = tNGuideUI.GetComponent<PlotUI>();
				tPlot.SetData(GameLoader.Instance().GetPlotInstance(tStory.plots[1]), 0);
				tPlot.mText.mTalkRoot.GetComponent<UIPanel>().depth =  (int)BaseGameEngine.UI_SET.UI_GUILD - 9;
				
				// The battle request waits until the plot finishes, then the holder is destroyed.
				tPlot.OnPlotFinished = ()=>{
					Destroy(tPP);
					StartBattle();
				};
				
				tPlot.Play();
			}
			else
			{
				StartBattle();
			}
		}
		else
		{
			StartBattle();
		}
	}
	
	/// <summary>
	/// Sends game type, deck index, the skill id in the selected slot and the story, plus the
	/// friend's uId when a friend card is chosen. The battle button is then hidden until
	/// StartBattleFailed shows it again.
	/// </summary>
	void StartBattle() {
		if(iSelDeck >= 0) {
			if(friendCardList.currFriendCard != null)
			{
				BaseGameEngine.GetController().OnMatchPrepare(iGameType, iSelDeck, iSkillUIs[iSelSkill].GetSkill(), iStory, friendCardList.currFriendCard.friendData.uId);
			}
			else
			{
				BaseGameEngine.GetController().OnMatchPrepare(iGameType, iSelDeck, iSkillUIs[iSelSkill].GetSkill(), iStory);
			}
			
			NGUITools.SetActive(btnBattle.gameObject, false);
		}
	}

	public void StartBattleFailed(int aError)
	{
		NGUITools.SetActive(btnBattle.gameObject, true);
	}
	
	public void OnBtnBack() {
		MusicController.Play("SU3", 1); 
		// Back first closes an open friend panel. Ladder games return to the main menu's match
		// tab, online challenges exit the challenge first, and other games return to the PVE
		// screen with their type and story.
		if(showFriend) {
			OnShowFriendCard(false);
		} else {
			if( iGameType == (int)BaseGameEngine.MATCH_GAME.RANKLADDER
			   || iGameType == (int)BaseGameEngine.MATCH_GAME.STARLADDER) {
				BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_MAINMENU, true, (int)MainUI.MAIN_TAB.TAB_MATCH);
			} else if (iGameType == (int)BaseGameEngine.MATCH_GAME.ONLINE_CHALLENGE) {
				(BaseGameEngine.GetController() as NetGameEngine).OnExitChallenge();
				BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_MAINMENU, true, (int)MainUI.MAIN_TAB.TAB_MATCH);
			} else {
				BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVEMAIN, true, iGameType, iStory);
			}
		}
	}
	
	public void OnToggleChanged()
	{
		// The first active toggle decides: index 0 gives RANKLADDER, index 1 STARLADDER; with none
		// active the game type stays as it was.
		for(int i =0; i< tglType.Length; ++i) {
			if(tglType[i].value && i == 0) {
				iGameType = (int)BaseGameEngine.MATCH_GAME.RANKLADDER;
				break;
			} else if(tglType[i].value && i == 1) {
				iGameType = (int)BaseGameEngine.MATCH_GAME.STARLADDER;
				break;
			}
		}
	}

	public void OnTglRecoder()
	{
		if(recoder != null)
			PlayerPrefs.SetInt("recoder",recoder.value ? 1 : 0);
	}

	public override void DestroyUI () {
	}

	void Update() {
			// Escape behaves like the back button when IsNeedEscapeKey allows it.
			if(Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey()) {
				OnBtnBack();
			}

			//still in challenge which start from other page
			if((BaseGameEngine.GetController() as NetGameEngine).opponent == 0 
			   && iGameType == (int)BaseGameEngine.MATCH_GAME.ONLINE_CHALLENGE) {
				(BaseGameEngine.GetController() as NetGameEngine).ShowExitChallenge();
			}
	}

	/// <summary>
	/// skill_id here is a slot index, mapped through iSkillUIs to the real skill id. The unlock
	/// text appears only when locked is 1 and backDesc is not null.
	/// </summary>
	public override void ShowSkillDetail(int skill_id, int locked, GameObject aUI)
	{
		NGUITools.SetActive(detailSkillShow, true);
		
		CardTemplate tSkill = GameLoader.Instance().GetGameSkill(iSkillUIs[skill_id].GetSkill());
		detailSkillTex.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("Skills/TS{0:D}", tSkill.faceId));
		if(detailSkillTex.mainTexture == null) {
			detailSkillTex.mainTexture = GameLoader.Instance().LoadResTexture("Skills/TS1");
		}
		
		detailSkillName.text = tSkill.name;
		detailSkillDesc.text = " " + tSkill.desc;
		if(locked == 1 
		   && tSkill.backDesc != null)
		{
			detailUnlockInfo.text = string.Empty + tSkill.backDesc;
		}
		else
		{
			detailUnlockInfo.text = string.Empty;
		}
		
		detailSkillID = skill_id;
		
		// Converts the clicked slot's world position into the arrow parent's local space, then
		// puts the arrow 90 units above it.
		Vector3 tWorldPoint = skillArrow.transform.parent.InverseTransformPoint(aUI.transform.position);
		skillArrow.transform.localPosition = tWorldPoint + new Vector3(0, 90, 0);
	}
	
	public override void ShowSkillDetailEnd()
	{
		// Hides the detail panel; detailSkillID keeps its last value.
		NGUITools.SetActive(detailSkillShow, false);
	}
}
