using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story screen (UI_PVEMAIN). It opens on the map of story areas (StoryMapUI); entering an
/// area shows its stage list (StoryListUI), and entering a stage opens the battle preparation.
/// InitUI takes the list type (1 the story stages, 3 the instances) and a stage id; with a stage
/// id the screen reopens on the list of that stage's area, as after a match.
/// </summary>
public class StoryUI : BaseContainerUI
{
	public StoryMapUI mapUI;
	public StoryListUI listUI;
	public UIButton btnStory;
	public UIButton btnInstance;
	/// <summary>
	/// The id of the area whose list is shown, -1 on the map.
	/// </summary>
	public int selParent = -1;
	private bool iListInited;

	public override void InitUI(params object[] attrs)
	{
		base.InitUI(attrs);
		int type = 1;
		int storyId = -1;
		if (attrs != null && attrs.Length >= 2)
		{
			type = (int)attrs[0];
			storyId = (int)attrs[1];
		}
		EventDelegate.Add(btnStory.onClick, OnBtnStory);
		EventDelegate.Add(btnInstance.onClick, OnBtnInstance);
		GameInstanceMenu menu = GetArea(storyId);
		if (menu != null)
		{
			ShowList(menu, type);
		}
		else
		{
			ShowMap();
		}
	}

	public override void DestroyUI()
	{
	}

	/// <summary>
	/// Called with an area id by the map and with a stage id by the list. An open area shows its
	/// list (the trial area opens the special screen instead); a stage opens MatchPrepareUI with
	/// type 1 for a story stage or 3 for an instance (type 32768 and up), and the stage id.
	/// </summary>
	public void OnEnter(int storyId)
	{
		BaseGameInstance story = GameLoader.Instance().GetStoryInstance(storyId);
		if (story == null)
		{
			return;
		}
		MusicController.Play("SU3");
		GameInstanceMenu menu = story as GameInstanceMenu;
		if (menu != null)
		{
			if (menu.isSpecial)
			{
				BaseGameEngine.GetController().OnGotoSpeicalPVE();
			}
			else if (menu.canSelected == BaseGameInstance.STATE_NOT_COMPLET || menu.canSelected == BaseGameInstance.STATE_COMPLET)
			{
				ShowList(menu, 1);
			}
			return;
		}
		int type = (int)BaseGameEngine.MATCH_GAME.PLOT;
		if (story.type >= 32768)
		{
			type = (int)BaseGameEngine.MATCH_GAME.INSTANCE;
		}
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVPPREPARE, true, type, storyId);
	}

	public void OnBtnStory()
	{
		GameInstanceMenu menu = GameLoader.Instance().GetStoryInstance(selParent) as GameInstanceMenu;
		if (menu != null)
		{
			ShowList(menu, 1);
		}
	}

	public void OnBtnInstance()
	{
		GameInstanceMenu menu = GameLoader.Instance().GetStoryInstance(selParent) as GameInstanceMenu;
		if (menu != null && menu.CanDungeon())
		{
			ShowList(menu, 3);
		}
	}

	/// <summary>
	/// From a list back to the map, and from the map to the main menu.
	/// </summary>
	public void OnBtnBack()
	{
		MusicController.Play("SU3");
		if (selParent >= 0)
		{
			ShowMap();
		}
		else
		{
			BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_MAINMENU, true, 0);
		}
	}

	/// <summary>
	/// The area is the top entry (parentId below 0) above the stage, e.g. stage 1001 of area 1.
	/// </summary>
	private GameInstanceMenu GetArea(int storyId)
	{
		BaseGameInstance story = GameLoader.Instance().GetStoryInstance(storyId);
		while (story != null && story.parentId >= 0)
		{
			story = GameLoader.Instance().GetStoryInstance(story.parentId);
		}
		return story as GameInstanceMenu;
	}

	private void ShowMap()
	{
		selParent = -1;
		// The list's OnDisable empties what its Init built, so before it is first hidden it is
		// given an empty one.
		if (!iListInited)
		{
			listUI.Init(new List<BaseGameInstance>(), string.Empty, string.Empty, 1, this);
			iListInited = true;
		}
		NGUITools.SetActive(listUI.gameObject, false);
		NGUITools.SetActive(btnStory.gameObject, false);
		NGUITools.SetActive(btnInstance.gameObject, false);
		NGUITools.SetActive(mapUI.gameObject, true);
		mapUI.Init(new List<BaseGameInstance>(BaseGameEngine.GetController().playerData.storys), this);
	}

	private void ShowList(GameInstanceMenu menu, int type)
	{
		selParent = menu.id;
		NGUITools.SetActive(mapUI.gameObject, false);
		NGUITools.SetActive(listUI.gameObject, true);
		NGUITools.SetActive(btnStory.gameObject, true);
		NGUITools.SetActive(btnInstance.gameObject, true);
		btnInstance.isEnabled = menu.CanDungeon();
		listUI.Init(menu.items, menu.name, menu.desc, type, this);
		iListInited = true;
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey())
		{
			OnBtnBack();
		}
	}
}
