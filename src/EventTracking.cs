using System.Collections.Generic;

/// <summary>
/// Game analytics, reported to AppsFlyer. The first event starts the AppsFlyer tracker
/// (StartAppsFlayer.StartAF, which also counts the launch). Events that StartAppsFlayer has a
/// method for go through it; the others are sent as "af_" plus the event name, with their
/// arguments as the value.
/// </summary>
public static class EventTracking
{
	public enum GameEvent
	{
		Lanuch,
		SwitchUI,
		SetFriendCard,
		SearchFriend,
		Compose,
		Decompose,
		OpenCard,
		EditCard,
		CancelEditDeck,
		ClearDeck,
		SearchCard,
		FilterCard,
		Buy,
		ShowEvent,
		Update,
		Download,
		DownloadStart,
		DownloadFinished,
		SetPlayerInfo,
		MatchGuide,
		MatchGuideStart,
		MatchGuideSkip,
		MatchGuideFinished,
		MatchPVE,
		MatchPVEFinished,
		MatchPVP,
		MatchPVPFinished,
		MatchResultToSocial,
		LookPlayerInfo,
		InfoPanelToFriCard,
		CareerLevelUp,
		VIPLevelUp
	}

	private static bool mStarted = false;

	public static void Event(GameEvent e, params object[] args)
	{
		StartAppsFlayer af = StartAppsFlayer.GetInstance();
		if (!mStarted)
		{
			mStarted = true;
			af.StartAF();
		}
		if (args == null)
		{
			args = new object[0];
		}
		switch (e)
		{
		case GameEvent.Lanuch:
			// StartAF has counted the launch.
			return;
		case GameEvent.Buy:
			if (args.Length > 0)
			{
				int id = System.Convert.ToInt32(args[0]);
				af.buy(id, GetPrice(id));
				return;
			}
			break;
		case GameEvent.Download:
			af.TrackDownload();
			return;
		case GameEvent.DownloadStart:
			af.TrackDownloadStart();
			return;
		case GameEvent.DownloadFinished:
			af.TrackDownloadFinished();
			return;
		case GameEvent.SetPlayerInfo:
			af.TrackSetPlayerInfo();
			return;
		case GameEvent.MatchGuideStart:
			af.TrackMatchGuideStart();
			return;
		case GameEvent.MatchGuideSkip:
			af.TrackMatchGuideSkip();
			return;
		case GameEvent.MatchGuide:
			if (args.Length > 0)
			{
				af.TrackMatchGuide(args[0].ToString());
				return;
			}
			break;
		case GameEvent.MatchGuideFinished:
			if (args.Length > 1)
			{
				af.TrackMatchGuideFinished(args[0].ToString(), args[1].ToString());
				return;
			}
			break;
		case GameEvent.VIPLevelUp:
			if (args.Length > 0)
			{
				af.TrackVipLevel(args[0].ToString());
				return;
			}
			break;
		case GameEvent.CareerLevelUp:
			// hero id, hero level
			if (args.Length > 1)
			{
				af.TrackLevel(System.Convert.ToInt32(args[0]), args[1].ToString());
				return;
			}
			break;
		}

		// e.g. SwitchUI with (UI_COVER, UI_MAINMENU) sends "af_SwitchUI" "UI_COVER,UI_MAINMENU".
		string value = e.ToString();
		if (args.Length > 0)
		{
			string[] strs = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				strs[i] = args[i] == null ? string.Empty : args[i].ToString();
			}
			value = string.Join(",", strs);
		}
		AppsFlyer.trackEvent("af_" + e.ToString(), value);
	}

	// The shop price of a merchandise, 0 when it is not listed.
	private static float GetPrice(int aMerchandiseId)
	{
		List<ShopItem>[] items = GameLoader.Instance().GetShopItems();
		if (items == null)
		{
			return 0f;
		}
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == null)
			{
				continue;
			}
			for (int j = 0; j < items[i].Count; j++)
			{
				if (items[i][j].merchandiseId == aMerchandiseId)
				{
					return items[i][j].price;
				}
			}
		}
		return 0f;
	}
}
