/*
 * Drives a two-mode story list: Init splits the given instances into chapters (type 512) and
 * stories, then ShowChapter either shows a horizontal chapter strip with a per-chapter story list
 * in panel 1, or, for type 3, hides the strip and lists every story whose type is at least 32768
 * in panel 2. Centering callbacks from the chapter strip and the story scrollers come back into
 * OnCenterChapter and OnCenter, which update the selection and rebuild the detail area through
 * Refresh. iSelChapter, iSelStory, defaultChapter and defaultItem hold the selection that all
 * these paths share. OnDisable destroys the spawned items and clears the lists, so Init has to run
 * again before the list is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryListUI : MonoBehaviour
{
	public GameObject chapterPrefab;
	public GameObject chapterParent;
	public GameObject itemPrefab;
	public GameObject itemT1Parent;
	public GameObject itemT2Parent;
	public GameObject uiRequireRoot;
	public UILabel uiRequire;
	public UILabel uiTicket;
	public GameObject uiCompleteMark;
	public GameObject uiReward;
	public GameObject uiRewardStory;
	public UITable uiRewardStoryResTable;
	public UITable uiRewardStoryTable;
	public GameObject uiRewardTask;
	public UITable uiRewardTaskTable;
	public GameObject uiIntro;
	public GameUICard showCard;
	public UILabel lblRewards;
	public UILabel lblRandowReward;
	public GameObject boss;
	public UITexture bossIcon;
	public UITexture back;
	public GameObject[] rewards;
	public UILabel[] rewardsLabel;
	public GameUICard[] rewardCards;
	public GameObject[] rewardsTask;
	public UILabel[] rewardsLabelTask;
	public UILabel lblChapterName;
	public GameObject chapterList;
	public UIDragScrollView outlineDragView;
	public UIPanel storyList1Panel;
	public UIPanel storyList2Panel;
	public GameObject storyZhishiMark;
	public UILabel lblIntro;
	public UILabel lblItemName;
	public UILabel lblName;
	public UILabel lblDesc;
	private StoryUI iParentUi;
	private int iSelChapter;
	private int iSelStory;
	private List<BaseGameInstance> iChapter;
	private List<BaseGameInstance> iStory;
	private List<StoryChapterUI> iChapterItems;
	private List<StoryItemUI> iStoryItems1;
	private List<StoryItemUI> iStoryItems2;
	private StoryChapterUI defaultChapter;
	private StoryItemUI defaultItem;
	/// <summary>
	/// Gates OnCenterChapter. OnDisable clears it, and Init sets it again before ShowChapter so
	/// that centering on the default chapter while building is handled.
	/// </summary>
	private bool isInit = true;
	/// <summary>
	/// Background captured on the first Init and restored whenever no per-parent background texture
	/// loads.
	/// </summary>
	private Texture iOldBack;
	
	private void OnEnable()
	{
		// Each time the panel is enabled, both story scroll views start from their initial scroll
		// position.
		storyList1Panel.GetComponent<UIScrollView>().ResetPosition();
		storyList2Panel.GetComponent<UIScrollView>().ResetPosition();
	}

	private void OnDisable()
	{
		isInit = false;
		iChapter.Clear();
		iStory.Clear();
		if(iChapterItems != null)
		{
			for(int i = 0; i < iChapterItems.Count; i++)
			{
				UnityEngine.Object.Destroy(iChapterItems[i].gameObject);
			}
			iChapterItems.Clear();
		}
		if(iStoryItems1 != null)
		{
			for(int j = 0; j < iStoryItems1.Count; j++)
			{
				UnityEngine.Object.Destroy(iStoryItems1[j].gameObject);
			}
			iStoryItems1.Clear();
		}
		// Both panels are left active after their items are destroyed, so the activeSelf checks in
		// ShowChapter start from both shown.
		NGUITools.SetActive(storyList1Panel.gameObject,true);
		if (iStoryItems2 != null) 
		{
			for(int j = 0; j < iStoryItems2.Count; j++)
			{
				UnityEngine.Object.Destroy(iStoryItems2[j].gameObject);
			}
			iStoryItems2.Clear();
		}
		NGUITools.SetActive(storyList2Panel.gameObject,true);
	}

	public void Init(List<BaseGameInstance> items, string name, string desc, int type, StoryUI parent)
	{
		iParentUi = parent;
		lblName.text = name;
		lblDesc.text = desc;
		// Only the first Init captures the texture, so later calls can still fall back to the
		// original background.
		if (iOldBack == null) {
			iOldBack = back.mainTexture;
		}
		int selParent = parent.selParent;
		// The path is built from the parent's selParent, e.g. 2 gives "RU/TBM2"; if nothing loads,
		// the saved original is put back.
		Texture texture = GameLoader.Instance().LoadResTexture(string.Format("RU/TBM{0:D}", selParent));
		if (texture != null) {
			back.mainTexture = texture;
		}else{
			back.mainTexture = iOldBack;
		}
		iSelChapter = -1;
		iSelStory = -1;
		defaultChapter = null;
		defaultItem = null;
		iChapter = new List<BaseGameInstance>();
		iStory = new List<BaseGameInstance>();
		// Instances of type 512 become chapters and everything else goes to iStory, including the
		// type >= 32768 entries that the type 3 list uses.
		for(int i = 0; i < items.Count; i++)
		{
			if (items[i].type == 512) 
			{
				iChapter.Add(items[i]);
			}else{
				iStory.Add(items[i]);
			}
		}
		// Runs before ShowChapter because CreatChapter and OnCenterChapter decide visibility and
		// selection from each chapter's canSelected.
		CheckChapter();
		isInit = true;
		ShowChapter(type);
	}

	private void CheckChapter()
	{
		for (int i = 0; i < iChapter.Count; i++) {
			iChapter[i].SetCanSelect();
		}
	}

	private void ShowChapter(int type)
	{
		// Type 3 fades the chapter strip and panel 1 from alpha 1 to 0 and only switches panels
		// once the strip's fade finishes; if the strip is already hidden, it just shows panel 2.
		if (type == 3) {
			if (chapterList.gameObject.activeSelf) {
				TweenAlpha twAlpha = TweenAlpha.Begin(chapterList, 0.5f, 0f);
				twAlpha.value = 1f;
				EventDelegate.Callback cb = delegate() {
					if(chapterList.activeSelf)
					{
						NGUITools.SetActive(chapterList,false);
					}
					if(storyList1Panel.gameObject.activeSelf)
					{
						NGUITools.SetActive(storyList1Panel.gameObject,false);
					}
					if(!storyList2Panel.gameObject.activeSelf)
					{
						NGUITools.SetActive(storyList2Panel.gameObject,true);
					}
				};
				twAlpha.SetOnFinished(cb);
				TweenAlpha.Begin(storyList1Panel.gameObject, 0.4f, 0f);
				twAlpha.value = 1f;
			} else if (!storyList2Panel.gameObject.activeSelf) {
				NGUITools.SetActive(storyList2Panel.gameObject,true);
			}
		} else {
			// Any other type rebuilds the chapter strip, shows panel 1, hides panel 2 and fades
			// the strip and panel 1 in from 0 to 1. It builds no stories directly: panel 1 is
			// filled when OnCenterChapter runs.
			UICenterOnChild center = chapterParent.GetComponent<UICenterOnChild>();
			if(center != null)
			{
				center.onCenter = new UICenterOnChild.OnCenterCallback(OnCenterChapter);
			}
			if(!chapterList.activeSelf)
			{
				NGUITools.SetActive(chapterList.gameObject,true);
			}
			CreatChapter();
			
			if(!storyList1Panel.gameObject.activeSelf)
			{
				NGUITools.SetActive(storyList1Panel.gameObject,true);
			}
			if(storyList2Panel.gameObject.activeSelf)
			{
				NGUITools.SetActive(storyList2Panel.gameObject,false);
			}
			TweenAlpha twShow = TweenAlpha.Begin(chapterList, 0.5f, 1f);
			twShow.value = 0f;
			// TweenAlpha.Begin reuses the tween already on chapterList, so the hide callback a
			// type 3 fade attached would otherwise fire at the end of this fade-in.
			twShow.onFinished.Clear();
			TweenAlpha.Begin(storyList1Panel.gameObject, 0.4f, 1f);
			twShow.value = 0f;
		}
		ShowList(type);
	}

	private void ShowList(int type)
	{
		if (type == 3) {
			// The shared outline drag area is pointed at whichever scroll view is showing, and the
			// mark bounces from its current spot to y 0 for type 3 or y -181 otherwise, after a
			// 0.15 s delay.
			outlineDragView.scrollView = storyList2Panel.GetComponent<UIScrollView>();
			TweenPosition tw = TweenPosition.Begin(storyZhishiMark.gameObject, 0.5f, new Vector3(storyZhishiMark.transform.localPosition.x, 0, storyZhishiMark.transform.localPosition.z), false);
			tw.from = storyZhishiMark.transform.localPosition;
			tw.method = UITweener.Method.BounceIn;
			tw.delay = 0.15f;
			CreatStory(type,iSelChapter);
		} else {
			outlineDragView.scrollView = storyList1Panel.GetComponent<UIScrollView>();
			TweenPosition tws = TweenPosition.Begin(storyZhishiMark.gameObject, 0.5f, new Vector3(storyZhishiMark.transform.localPosition.x, -181, storyZhishiMark.transform.localPosition.z), false);
			tws.from = storyZhishiMark.transform.localPosition;
			tws.method = UITweener.Method.BounceIn;
			tws.delay = 0.15f;
		}
	}
	

	
	private void CreatChapter()
	{
		// Chapter buttons are spaced 100 units apart along x, starting at 0.
		int jj = 100;
		int posX = 0;
		iSelChapter = -1;
		iSelStory = -1;
		defaultChapter = null;
		defaultItem = null;
		
		if(iChapterItems == null)
		{
			iChapterItems = new List<StoryChapterUI>();
		}
		int i;
		if(chapterParent.transform.childCount > 0)
		{
			for (i = chapterParent.transform.childCount - 1; i >= 0; i--) {
				// Children are counted down from the last one; Unity defers Destroy to the end of
				// the frame, so every old button is gone before the new ones render.
				UnityEngine.Object.Destroy(chapterParent.transform.GetChild(i).gameObject);
			}
		}
		int index = 0;
		for(i = 0; i < iChapter.Count; i++)
		{
			// Chapters with canSelected -3 or with no subId entries get no button.
			if(iChapter[i].canSelected == -3 || iChapter[i].subId == null ||  iChapter[i].subId.Length <= 0)
			{
				continue;
			}
			StoryChapterUI ui = null;
			GameObject newBut =  UnityEngine.Object.Instantiate(chapterPrefab) as GameObject;
			newBut.transform.parent = chapterParent.transform;
			newBut.transform.localPosition = new Vector3(posX,0,0);
			posX += jj;
			newBut.transform.localEulerAngles = Vector3.zero;
			newBut.transform.localScale = Vector3.one;

			ui = newBut.GetComponent<StoryChapterUI>();
			ui.number.text = TimeConver.IntToRoman(i+1);
			ui.data = iChapter[i];
			ui.SetState(ui.data.canSelected);
			// The first shown chapter is the default; a later one replaces it only while the
			// default has state 0 and the newcomer has -1. For states 0, 0, -1, -1 the third
			// chapter wins and then stays.
			if(defaultChapter == null)
			{
				defaultChapter = ui;
				index = i;
			}else if(defaultChapter.data.canSelected == 0 &&  ui.data.canSelected == -1){
				defaultChapter = ui;
				index = i;
			}
		}
		if(defaultChapter != null)
		{
			iSelChapter = defaultChapter.data.id;
			// With index 2 the strip is moved 200 units left before CenterOn centers the default
			// button.
			chapterParent.transform.localPosition += new Vector3(-index *jj,0,0);
			chapterParent.GetComponent<UICenterOnChild>().CenterOn(defaultChapter.transform);
		}
	}

	/// <summary>
	/// Builds the story items for one list: type 1 takes the stories whose id appears in the
	/// default chapter's subId, type 3 takes stories of type &gt;= 32768, and any other type yields
	/// none. Only stories with canSelected -1 or 0 get an item. Pooled items are reused in order
	/// and extra ones are instantiated, and any items left over from a longer earlier list are
	/// deactivated.
	/// </summary>
	private void CreatStory(int type, int chapterID)
	{
		int index = 0;
		float padding = 50;
		float posY = 180;
		List<StoryItemUI> list;
		if (type == 3) {
			list = iStoryItems2;
		} else {
			list = iStoryItems1;
		}
		if(list == null)
		{
			list = new List<StoryItemUI>();
		}
		BaseGameInstance chapter = null;
		if(defaultChapter != null)
		{
			chapter = defaultChapter.data;
		}
		List<BaseGameInstance> aItems = new List<BaseGameInstance>();
		GameObject parent = null;
		if (type == 3) {
			parent = itemT2Parent;
		}else{
			parent = itemT1Parent;
		}
		for(int i = 0; i < iStory.Count; i++)
		{
			if(type == 1 &&  chapter != null)
			{
				// A story whose id occurs twice in subId is added twice.
				for(int j = 0; j < chapter.subId.Length; j++)
				{
					if(iStory[i].id == chapter.subId[j])
					{
						aItems.Add(iStory[i]);
					}
				}
			}else if(type == 3 &&  iStory[i].type >= 32768)
			{
				aItems.Add(iStory[i]);
			}
		}
		
		for(int i = 0; i < aItems.Count; i++)
		{
			StoryItemUI ui = null;
			if(aItems[i].canSelected == -1 || aItems[i].canSelected == 0)
			{
				// Reused items keep their old position; only new ones are placed at posY, which
				// drops 50 per shown item, so a third new item lands at 180 - 100 = 80.
				if(index < list.Count)
				{
					ui = list[index];
				}else{
					GameObject newBut =  UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
					newBut.transform.parent = parent.transform;
					newBut.transform.localPosition = new Vector3(0,posY,0);
					newBut.transform.localEulerAngles = Vector3.zero;
					newBut.transform.localScale = Vector3.one;
					ui = newBut.GetComponent<StoryItemUI>();
					list.Add(ui);
				}
				
				NGUITools.SetActive(ui.gameObject, true);
				ui.data = aItems[i];
				ui.nameStory.text = aItems[i].name;
				ui.IsItem = true;
				ui.SetState(aItems[i].canSelected);
				index ++;
				posY -= padding;
				// Same default rule as for chapters: the first shown item, replaced once by a
				// later -1 item while the default is 0.
				if(defaultItem == null)
				{
					defaultItem = ui;
				}else if(defaultItem.GetState() == 0 && ui.GetState() == -1){
					defaultItem = ui;
				}
			}
		}
		if(list.Count > index)
		{
			for(int i = index; i < list.Count; i++)
			{
				NGUITools.SetActive(list[i].gameObject, false);
			}
		}
		// The list is written back because it may have been created locally above.
		if (type == 3) {
			iStoryItems2 = list;
		} else {
			iStoryItems1 = list;
		}
		parent.GetComponent<UICentScroStory>().onCenter = new UICentScroStory.OnCenterCallback (OnCenter);
		parent.GetComponent<UICentScroStory>().onFinished = new SpringPanel.OnFinished(OnCenterFinnished);
		if(defaultItem != null)
		{
			iSelStory = defaultItem.data.id;
			// Selecting the default through its click component starts the same selection path a
			// tap would.
			defaultItem.GetComponent<UICentClickStory>().OnSelected();
		}
	}
	
	public void OnBtnEnter()
	{
		// Enters only after a story has been selected; defaultItem's id is the one OnCenter and
		// CreatStory keep in step with iSelStory.
		if(iSelStory >= 0 && defaultItem != null)
		{
			iParentUi.OnEnter(defaultItem.data.id);
		}
	}
	public void OnBtnReward()
	{
		GameInstanceItem itemData = (defaultItem.data as GameInstanceItem);
		// The reward panel is opened only when it is hidden. Its tables are repositioned for the
		// case Refresh filled: a task story (type >= 32768), a completed story (state 0), or an
		// available story (state -1, with the boss hidden).
		if(!uiReward.gameObject.activeSelf && itemData != null)
		{
			NGUITools.SetActive(uiReward, true);
			if(itemData.type >= 32768)
			{
				uiRewardTaskTable.Reposition();
			}else if(itemData.canSelected == 0)
			{
				uiRewardStoryTable.Reposition();
			}else if(itemData.canSelected == -1)
			{
				NGUITools.SetActive(boss, false);
				uiRewardStoryResTable.Reposition();
				uiRewardStoryTable.Reposition();
			}
		}
		NGUITools.SetActive(uiIntro, false);
	}
	
	public void OnBtnIntro()
	{
		NGUITools.SetActive(uiReward, false);
		NGUITools.SetActive(uiIntro, true);
	}
	
	/// <summary>
	/// Registered by Refresh as the click handler of each reward card; it shows the enlarged card
	/// for the clicked card's id.
	/// </summary>
	private void OnShowCard(GameObject obj)
	{
		GameUICard card = obj.GetComponent<GameUICard>();
		showCard.InitCard(card.GetCardId());
		
		NGUITools.SetActiveSelf(showCard.gameObject, true);
	}
	
	public void OnShowCardEnd()
	{
		NGUITools.SetActiveSelf(showCard.gameObject, false);
	}
	
	public void OnCenterFinnished()
	{
		
	}
	
	public void OnCenterChapter(GameObject chapterObj)
	{
		StoryChapterUI chapter = chapterObj.GetComponent<StoryChapterUI>();
		// Centering is ignored until Init has set isInit.
		if (!(chapter == null) && isInit) {
			// Chapters in state -3 or -2 can't be chosen, so the strip is pushed back to the
			// current default.
			if (chapter.data.canSelected == -3 || chapter.data.canSelected == -2) {
				UICenterOnChild center = chapterParent.GetComponent<UICenterOnChild>();
				if (center != null && defaultChapter != null) {
					center.CenterOn(defaultChapter.transform);
				}
			} else {
				if (defaultChapter != null) {
					defaultChapter.number.fontSize = 27;
				}
				// For a state -1 or 0 chapter, the previous default's numeral has already shrunk
				// to 27; the new one grows to 34, its name is shown, and panel 1 is rebuilt for
				// it.
				if (chapter.data.canSelected == -1 || chapter.data.canSelected == 0) {
					iSelChapter = chapter.data.id;
					defaultChapter = chapter;
					defaultChapter.number.fontSize = 34;
					lblChapterName.text = defaultChapter.data.name;
					defaultItem = null;
					CreatStory (1, iSelChapter);
				}
			}
		}
	}
	
	public void OnCenter(GameObject itemObj)
	{
		if(itemObj == null)
		{
			return;
		}
		StoryItemUI item = itemObj.GetComponent<StoryItemUI>();
		// An item marked as an item becomes the selection and fills the detail area; otherwise the
		// scroller moves on to the best of its subId items, or back to the current default when
		// none match.
		if(item.IsItem)
		{
			iSelStory = item.data.id;
			defaultItem = item;
			Refresh(item);
		}else{
			item = ToSub(item.data.subId);
			if(item != null)
			{
				item.GetComponent<UICentClickStory>().OnSelected();
			}else{
				defaultItem.GetComponent<UICentClickStory>().OnSelected();
			}
		}
		
	}

	/// <summary>
	/// Searches only the active panel-1 items whose id is in aSub. It takes the first with state 0
	/// or -1 and lets a later state -1 item replace a state 0 pick. For matching states 0, -1, -1
	/// it returns the second item; with no match it returns null.
	/// </summary>
	private StoryItemUI ToSub(int[] aSub)
	{
		StoryItemUI ret = null;
		if(iStoryItems1 != null && iStoryItems1.Count > 0)
		{
			for(int i = 0; i < iStoryItems1.Count; i ++)
			{
				if(iStoryItems1[i].gameObject.activeSelf)
				{
					if(ret == null || ret.GetState() == 0)
					{
						for(int j = 0; j < aSub.Length; j ++)
						{
							if(iStoryItems1[i].data.id == aSub[j])
							{
								if(ret == null)
								{
									if(iStoryItems1[i].GetState() == 0 || iStoryItems1[i].GetState() == -1)
									{
										ret = iStoryItems1[i];
									}
								}else if(ret != null && ret.GetState() == 0 && iStoryItems1[i].GetState() == -1)
								{
									ret = iStoryItems1[i];
								}
							}
						}
					}
				}
			}
		}
		return ret;
	}
	
	private void Refresh(StoryItemUI item_ui)
	{
		// Every reward slot, task slot and the boss are hidden first, so each branch below shows
		// only what applies to this item.
		foreach (GameObject child in rewards) {
			NGUITools.SetActive(child,false);
		}
		NGUITools.SetActive(boss,false);
		foreach (GameObject taskChild in rewardsTask) {
			NGUITools.SetActive(taskChild,false);
		}
		if(item_ui == null)
		{
			lblIntro.text = string.Empty;
			lblItemName.text = null;
			return;
		}
		// Reads defaultItem rather than item_ui, so callers set defaultItem first, as OnCenter
		// does.
		GameInstanceItem itemData = (defaultItem.data as GameInstanceItem);
		if(itemData.type >= 32768)
		{
			NGUITools.SetActive(uiRequireRoot, true);
			uiRequire.text = "Lv." +  itemData.levelLimit.ToString();
			// Shows cost/owned tickets and wraps the owned count in NGUI red color markup when the
			// cost exceeds it: cost 5 with 3 owned gives "5/[ff0000]3[-]".
			if(itemData.ticket <= BaseGameEngine.GetController().playerData.ticket)
			{
				uiTicket.text = itemData.ticket.ToString() + "/" + BaseGameEngine.GetController().playerData.ticket;
			}else{
				uiTicket.text = itemData.ticket.ToString() + "/" + "[ff0000]" + BaseGameEngine.GetController().playerData.ticket + "[-]";
			}
		}else{
			NGUITools.SetActive(uiRequireRoot, false);
		}
		
		lblIntro.text = itemData.desc;
		lblItemName.text = itemData.name;
		
		// There are three layouts: task stories (type >= 32768), completed stories (state 0, drawn
		// from drop) and available stories (state -1, drawn from rewards).
		if(itemData.type >= 32768)
		{
			lblRewards.text  = Localization.Get("REWARDS") + ":";
			NGUITools.SetActive(uiRewardTask, true);
			NGUITools.SetActive(uiRewardStory, false);
			if(itemData.canSelected==0)
			{
				NGUITools.SetActive(uiCompleteMark, true);
			}else{
				NGUITools.SetActive(uiCompleteMark, false);
			}
			List<int> aQuality = new List<int>();
			foreach (GameReward reward in itemData.drop) {
				if(reward.rewardType == 4)
				{
					NGUITools.SetActive(rewardsTask[0], true);
					rewardsLabelTask[0].text = "X??";
				}else if(reward.rewardType == 5)
				{
					continue;
				}else if(reward.rewardType == 1)
				{
					// rewardType 1 uses the slot after the fixed first one, so subtype 0 fills
					// slot 1 and subtype 2 fills slot 3.
					NGUITools.SetActive(rewardsTask[1+reward.rewardSubtype], true);
					rewardsLabelTask[1+reward.rewardSubtype].text = "X??";
				}else if(reward.rewardType == 3)
				{
					CardTemplate aCard = GameLoader.Instance().GetGameCard(reward.rewardSubtype);
					aQuality.Add((int)aCard.quality);
				}
			}
			uiRewardTaskTable.Reposition();
			if(aQuality == null || aQuality.Count <= 0)
			{
				NGUITools.SetActive(lblRandowReward.gameObject,false);
			}else{
				string txtQuality = string.Empty;
				// Card qualities are localized and joined with commas: qualities [2, 3] give the
				// "CQ2" text, a comma, then the "CQ3" text, inserted into the "RandomReward"
				// format.
				for(int i = 0; i < aQuality.Count; i++)
				{
					txtQuality += Localization.Get("CQ" + aQuality[i]);
					if(i < aQuality.Count -1)
					{
						txtQuality += ",";
					}
				}
				lblRandowReward.text = string.Format(Localization.Get("RandomReward"), txtQuality);
				NGUITools.SetActive(lblRandowReward.gameObject,true);
			}
		}else if(itemData.canSelected == 0)
		{
			lblRewards.text  = Localization.Get("OBTAINED") + ":";
			NGUITools.SetActive(uiRewardTask, false);
			NGUITools.SetActive(uiRewardStory, true);
			NGUITools.SetActive(uiCompleteMark, true);
			if(itemData.drop == null)
			{
				return;
			}
			foreach (GameReward reward in itemData.drop) {
				if(reward.rewardType == 4)
				{
					NGUITools.SetActive(rewards[0], true);
					rewardsLabel[0].text = "X??";
				}else if(reward.rewardType == 5)
				{
					continue;
				}else if(reward.rewardType == 1)
				{
					NGUITools.SetActive(rewards[1 + reward.rewardSubtype], true);
					rewardsLabel[1+ reward.rewardSubtype].text = "X??";
				}
			}
			// For completed stories, the boss portrait comes from the avatar of the first enemyID
			// under "RTA/". It stays blank when there is no enemy or no texture.
			NGUITools.SetActive(boss, true);
			bossIcon.mainTexture = null;
			if(itemData.enemyID != null && itemData.enemyID.Length > 0)
			{
				Texture bossTex = GameLoader.Instance().LoadResTexture("RTA/" + GameLoader.Instance().GetAvatar(itemData.enemyID[0]));
				if (bossTex != null)
				{
					bossIcon.mainTexture = bossTex;
				}
			}
			uiRewardStoryTable.Reposition();
		}else if(itemData.canSelected == -1)
		{
			lblRewards.text  = Localization.Get("REWARDS") + ":";
			NGUITools.SetActive(uiRewardTask, false);
			NGUITools.SetActive(uiRewardStory, true);
			NGUITools.SetActive(uiCompleteMark, false);
			if(itemData.rewards == null)
			{
				return;
			}
			int index = 0;
			foreach (GameReward reward in itemData.rewards) {
				if(reward.rewardType == 4)
				{
					NGUITools.SetActive(rewards[0], true);
					rewardsLabel[0].text = "X" + reward.rewardAmount;
				}else if(reward.rewardType == 5)
				{
					continue;
				}else if(reward.rewardType == 1)
				{
					NGUITools.SetActive(rewards[1 + reward.rewardSubtype], true);
					rewardsLabel[1 + reward.rewardSubtype].text = "X" + reward.rewardAmount;
				}else if (reward.rewardType == 3 && index < 2)
				{
					NGUITools.SetActive(rewards[6 + index], true);
					rewardCards[index].InitCard(reward.rewardSubtype);
					rewardCards[index].onClickFunc = new UIEventForward.OnStandCallback(OnShowCard);
					rewardsLabel[6 + index].text = "X" + reward.rewardAmount;
					index ++;
				}
			}
			NGUITools.SetActive(boss,false);
			uiRewardStoryResTable.Reposition();
			uiRewardStoryTable.Reposition();
		}
	}
}
