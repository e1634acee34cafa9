/*
 * Drives the game end to end through a GameSession: each test reaches the main menu, or a new
 * visitor's download offer, then sends text commands ("tap", "call", "type", "show", "wait") and
 * waits with Until for a fragment of the screen dump. Results are checked both in that dump and in
 * the server's stored record, which is read under the server's SyncRoot lock. Restart builds a new
 * client from the same URL while the session's server keeps its data, so tests can see what
 * survives a new start. The extern alias reaches the server assembly's Account type, from which
 * BoundAccounts reads the platforms tied to a uid.
 */
extern alias server;

using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ServerAccount = server::GameServer.Account;

// The profile, card backs, settings, account binding and switching, support and the about
// pages, the extra resource download and sharing a screenshot.
public class ProfileTests
{
	// The third-party accounts (`id@suffix`) that lead to the player.
	static List<string> BoundAccounts(GameSession game, long uid)
	{
		// Only accounts with a Platform above zero count, so the uid's own plain account is left
		// out.
		List<string> names = new List<string>();
		foreach (ServerAccount a in game.Server.AllAccounts())
		{
			if (a.Uid == uid && a.Platform > 0)
			{
				// Keeps the text after the first '@', so "x@google" gives "google"; a name with no
				// '@' gives IndexOf -1 and the whole name.
				names.Add(a.Name.Substring(a.Name.IndexOf('@') + 1));
			}
		}
		// Sorting makes the result independent of the server's account order, so tests can compare
		// with a fixed list such as { "facebook", "google" }.
		names.Sort();
		return names;
	}

	// The program starts again on the same device with the same data folder; the server keeps running.
	static void Restart(GameSession game)
	{
		// The old engine host is cleared before a new scene is built; the server and the data
		// folder are left as they are, which is what lets settings and rewards carry over.
		EngineHost.Reset();
		GameSession.DropStaticHandlers();
		game.Player = new Commands(Scene.Build(game.Url));
		game.Until("Tap to start");
		// Passes the cover screen so every caller resumes at the first screen after it: the main
		// menu, or a download offer that comes first.
		game.Run("call CoverUI.OnCoverClicked");
	}

	/// <summary>
	/// Finds a live component when a test must read a field the screen dump does not show.
	/// </summary>
	static T Open<T>() where T : Component
	{
		foreach (GameObject go in EngineHost.AllObjects())
		{
			// Components are fetched before the activity check, so objects that hold a T but are
			// inactive in the hierarchy are passed over. The first match in AllObjects' order
			// wins; null means none is open.
			T[] found = go.GetComponents<T>();
			if (found.Length > 0 && go.activeInHierarchy)
			{
				return found[0];
			}
		}
		return null;
	}

	[Fact]
	public void TheProfileShowsThePlayerItsHeroesAndBrowsesTheVipLevels()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			game.Run("tap PlayerInfoBar.btnInfo");
			string screen = game.Until("PlayerInfo.lblPlayerName: \"Bob\"");
			// The UID label wraps the stored uid as "( UID: n )", so the label is checked against
			// the server's record and not a fixed number.
			Assert.Contains("PlayerInfo.lblUID: \"( UID: " + game.Stored().Uid + " )\"", screen);
			Assert.Contains("PlayerInfo.lblTicketNum: \"5/10\"", screen);
			Assert.Contains("PlayerInfo.lblHightestHeroLevel: \"1\"", screen);
			Assert.Contains("PlayerInfo.lblReward[3]: \"100\"", screen);
			// Four hero level labels, indexes 0 to 3, all at level 1 for a new player.
			for (int i = 0; i < 4; i++)
			{
				Assert.Contains("PlayerInfo.lblLv[" + i + "]: \"Lv.1\"", screen);
			}
			Assert.Contains("PlayerInfo.vipCardBoxNum: \"Deck slots: 9\"", screen);
			// At VIP level 0 the left arrow is not shown at all.
			Assert.DoesNotContain("leftChooseBtn_Vip", screen);

			// Level 0 is the first: going left stays there.
			game.Run("call PlayerInfo.ShowVipInfoLeft");
			// Calling the left handler anyway must leave the page on level 0, which still shows 9
			// deck slots.
			Assert.Contains("PlayerInfo.vipCardBoxNum: \"Deck slots: 9\"", game.Run("show"));
			game.Run("call PlayerInfo.ShowVipInforight");
			// Two steps right reach level 2: 300 points needed, a 10% gold bonus, 11 deck slots
			// and Rare assist cards, and the left arrow is now on.
			game.Run("call PlayerInfo.ShowVipInforight");
			screen = game.Run("show");
			Assert.Contains("PlayerInfo.vipExpAdd: \"VIP points needed: 300\"", screen);
			Assert.Contains("PlayerInfo.VipGoldAdd: \"Gold bonus +10%\"", screen);
			Assert.Contains("PlayerInfo.vipCardBoxNum: \"Deck slots: 11\"", screen);
			Assert.Contains("PlayerInfo.vipFriCardLevel: \"Assist card quality up to Rare\"", screen);
			Assert.Contains("PlayerInfo.leftChooseBtn_Vip: button on", screen);
		}
	}

	[Fact]
	public void ACardBackBoughtInTheShopIsSelectedAndTheClassicOneAgain()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			game.Run("tap SysBarUI.goChild1.Market");
			game.Until("ShopUI");
			game.Run("tap ShopUI.tglShopType[2]");
			game.Run("call ShopUI.OnToggleChanged");
			game.Until("\"Crimson Card Back\"");
			// Item 2 of the card-back tab is the one sold as "Crimson Card Back".
			game.Run("call ShopUI.OnClickedItem 2");
			game.Run("call ShopUI.OnBtnBuy");
			game.Until("PopUI");
			game.Run("tap PopUI.btn1");
			game.Until("Purchase complete!");
			game.Run("call ReceptionUI.OnBtnClose");

			game.Run("tap PlayerInfoBar.btnInfo");
			// The profile opens on the back in use; because it is already selected, neither the
			// left arrow nor the choose button is shown.
			string screen = game.Until("PlayerInfo.lblCardBackDesc: \"Classic card back. (card back)\"");
			Assert.DoesNotContain("leftChoseBtn_CardBack", screen);
			Assert.DoesNotContain("carBackChooseBtn", screen);
			// At the first back there is nothing further left.
			game.Run("call PlayerInfo.selectCardBack_Left");
			Assert.Contains("PlayerInfo.lblCardBackDesc: \"Classic card back. (card back)\"", game.Run("show"));

			game.Run("call PlayerInfo.selectCardBack_Right");
			screen = game.Run("show");
			Assert.Contains("PlayerInfo.lblCardBackDesc: \"Crimson card back. (card back)\"", screen);
			// Crimson is the last owned back, so the right arrow is hidden, and since it is not
			// the one in use the choose button appears.
			Assert.DoesNotContain("rightChoseBtn_CardBack", screen);
			Assert.Contains("PlayerInfo.carBackChooseBtn: button on", screen);
			game.Run("call PlayerInfo.selectCardBack");
			screen = game.Until("PopUI.lblDesc: \"Card back selected.\"");
			// After a choice the shown back is the one in use, so the choose button goes away.
			Assert.DoesNotContain("carBackChooseBtn", screen);
			lock (game.Server.SyncRoot)
			{
				// Back 1 and the bought back 12 are both owned, and 12 is now selected.
				Assert.Equal(new List<int> { 1, 12 }, game.Stored().CardBacks);
				Assert.Equal(12, game.Stored().CardBack);
			}
			game.Run("tap PopUI.btn1");

			game.Run("call PlayerInfo.selectCardBack_Left");
			Assert.Contains("PlayerInfo.lblCardBackDesc: \"Classic card back. (card back)\"", game.Run("show"));
			game.Run("call PlayerInfo.selectCardBack");
			game.Until("PopUI.lblDesc: \"Card back selected.\"");
			lock (game.Server.SyncRoot)
			{
				// Choosing the classic back again writes 1 back to the stored record.
				Assert.Equal(1, game.Stored().CardBack);
			}
		}
	}

	[Fact]
	public void SoundVibrationAndCardOrderHoldAfterTheProgramStartsAgain()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemSetting");
			// Defaults for a new player: sound, music and vibration on, card order off.
			string screen = game.Until("SystemUI.tglSound: toggle on");
			Assert.Contains("SystemUI.tglMusic: toggle on", screen);
			Assert.Contains("SystemUI.tglVibration: toggle on", screen);
			Assert.Contains("SystemUI.tglCardOrder: toggle off", screen);
			game.Run("tap SystemUI.tglSound");
			game.Run("tap SystemUI.tglVibration");
			game.Run("tap SystemUI.tglCardOrder");
			// Music is left untouched so that after the restart it shows a setting that was not
			// changed.
			Assert.Contains("SystemUI.tglSound: toggle off", game.Run("show"));

			Restart(game);
			game.Until("MainMenuUI");
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemSetting");
			// The three flipped toggles keep their new state after the restart, and music keeps
			// its default.
			screen = game.Until("SystemUI.tglSound: toggle off");
			Assert.Contains("SystemUI.tglMusic: toggle on", screen);
			Assert.Contains("SystemUI.tglVibration: toggle off", screen);
			Assert.Contains("SystemUI.tglCardOrder: toggle on", screen);
		}
	}

	[Fact]
	public void AVisitorBindsFacebookAndGoogleAndReleasesFacebook()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemAccount");
			string screen = game.Until("SystemUI.lblBindingInfo");
			Assert.Contains("\"Bind your account to keep your progress. Reward:\"", screen);
			game.Run("call SystemUI.OnBinding");
			// Twitter's bind button is off while Facebook and Google offer "Bind".
			screen = game.Until("SystemUI.lblFBState: \"Bind\"");
			Assert.Contains("SystemUI.lblGoogleState: \"Bind\"", screen);
			Assert.Contains("SystemUI.bindTwitterBtn: button off", screen);

			game.Run("call SystemUI.OnBindingFacebook");
			game.Until("SystemUI.lblFBState: \"Unbind\"");
			game.Run("call SystemUI.OnBindingGooglePlay");
			game.Until("SystemUI.lblGoogleState: \"Unbind\"");
			long uid;
			lock (game.Server.SyncRoot)
			{
				uid = game.Stored().Uid;
				// Each bind adds a server account for Bob's uid, one per platform.
				Assert.Equal(new List<string> { "facebook", "google" }, BoundAccounts(game, uid));
				// The bind reward (Csv/Rewards: 50 gold) comes with the first bind only.
				Assert.Equal(150, game.Stored().Gold);
			}

			// The same call on a bound platform releases it: Facebook goes back to "Bind" and only
			// Google stays tied to the uid.
			game.Run("call SystemUI.OnBindingFacebook");
			screen = game.Until("SystemUI.lblFBState: \"Bind\"");
			Assert.Contains("SystemUI.lblGoogleState: \"Unbind\"", screen);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(new List<string> { "google" }, BoundAccounts(game, uid));
			}
		}
	}

	[Fact]
	public void AFacebookAccountAnotherPlayerHoldsIsNotBound()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemAccount");
			game.Run("call SystemUI.OnBinding");
			game.Until("SystemUI.lblFBState: \"Bind\"");
			game.Run("call SystemUI.OnBindingFacebook");
			game.Until("SystemUI.lblFBState: \"Unbind\"");
			long bob;
			lock (game.Server.SyncRoot)
			{
				bob = game.Stored().Uid;
			}

			// The same device becomes a new guest, whose Facebook sign-in is the one Bob holds.
			game.Run("call SystemUI.OnSwitchAccount");
			game.Until("SystemUI.switchFBBtn");
			game.Run("call SystemUI.OnSwitchNew");
			game.Until("UserSetInfoUI");
			game.Run("type UserSetInfoUI.inputUsername Carl");
			game.Run("call UserSetInfoUI.OnSelectId 2");
			game.Run("call UserSetInfoUI.OnBtnOk");
			game.Until("PopUI");
			game.Run("tap PopUI.btn2");
			game.Until("MainMenuUI");
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemAccount");
			game.Until("SystemUI.bindingBtn");
			game.Run("call SystemUI.OnBinding");
			game.Until("SystemUI.lblFBState: \"Bind\"");
			game.Run("call SystemUI.OnBindingFacebook");

			// The server refuses with code 2080 and the label stays at "Bind".
			string screen = game.Until("PopUI.lblDesc: \"That account is already bound to another player.\\n(code:2080)\"");
			Assert.Contains("SystemUI.lblFBState: \"Bind\"", screen);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal("Carl", game.Stored().Name);
				// Bob still holds the Facebook account, and Carl, the player now signed in, holds
				// none.
				Assert.Equal(new List<string> { "facebook" }, BoundAccounts(game, bob));
				Assert.Empty(BoundAccounts(game, game.Stored().Uid));
			}
		}
	}

	[Fact]
	public void TheDeviceSwitchesToANewGuestToGoogleAndBackToFacebook()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemAccount");
			game.Run("call SystemUI.OnBinding");
			game.Until("SystemUI.lblFBState: \"Bind\"");
			game.Run("call SystemUI.OnBindingFacebook");
			game.Until("SystemUI.lblFBState: \"Unbind\"");

			game.Run("call SystemUI.OnSwitchAccount");
			game.Until("SystemUI.switchFBBtn: button on");
			game.Run("call SystemUI.OnSwitchNew");
			game.Until("UserSetInfoUI");
			game.Run("type UserSetInfoUI.inputUsername Carl");
			game.Run("call UserSetInfoUI.OnSelectId 2");
			game.Run("call UserSetInfoUI.OnBtnOk");
			game.Until("PopUI");
			game.Run("tap PopUI.btn2");
			game.Until("MainMenuUI");
			lock (game.Server.SyncRoot)
			{
				// The new guest replaced Bob as the signed-in player.
				Assert.Equal("Carl", game.Stored().Name);
			}
			// Bob's system menu closed with his account.
			Assert.DoesNotContain("SystemUI", game.Run("show"));

			// Carl is a guest: the warning comes first, and Cancel keeps him.
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemAccount");
			game.Until("SystemUI.lblPlayerName: \"Carl\"");
			game.Run("call SystemUI.OnSwitchAccount");
			game.Until("PopUI.lblDesc: \"You are playing as a guest and may lose your progress. Continue?\"");
			// For the guest warning btn1 goes on to the switch buttons; btn2, tapped further down,
			// closes it and stays on the same player.
			game.Run("tap PopUI.btn1");
			game.Until("SystemUI.switchGoogleBtn: button on");
			game.Run("call SystemUI.OnSwitchGoogle");
			game.Until("PopUI.lblDesc: \"You are playing as a guest");
			game.Run("tap PopUI.btn2");
			string screen = game.Run("show");
			Assert.DoesNotContain("PopUI", screen);
			Assert.Contains("SystemUI.switchGoogleBtn: button on", screen);

			// A Google account nobody holds yet starts a new player.
			game.Run("call SystemUI.OnSwitchGoogle");
			game.Until("PopUI.lblDesc: \"You are playing as a guest");
			game.Run("tap PopUI.btn1");
			game.Until("UserSetInfoUI");
			game.Run("type UserSetInfoUI.inputUsername Dan");
			game.Run("call UserSetInfoUI.OnSelectId 3");
			game.Run("call UserSetInfoUI.OnBtnOk");
			game.Until("PopUI");
			game.Run("tap PopUI.btn2");
			game.Until("MainMenuUI");
			lock (game.Server.SyncRoot)
			{
				Assert.Equal("Dan", game.Stored().Name);
				// The unheld Google account became the new player Dan's only binding.
				Assert.Equal(new List<string> { "google" }, BoundAccounts(game, game.Stored().Uid));
			}

			// Facebook leads back to Bob, with his bind reward.
			game.Run("tap SysBarUI.goChild2.System");
			game.Run("call SystemUI.OnBtnSystemAccount");
			game.Until("SystemUI.sysLogoutBtn");
			game.Run("call SystemUI.OnSwitchAccount");
			game.Until("SystemUI.switchFBBtn: button on");
			game.Run("call SystemUI.OnSwitchFacebook");
			// Gold 150 is Bob's balance with his bind reward, which shows the switch reached his
			// record.
			game.Until("PlayerInfoBar.lblGold: \"150\"");
			game.Run("tap PlayerInfoBar.btnInfo");
			game.Until("PlayerInfo.lblPlayerName: \"Bob\"");
			lock (game.Server.SyncRoot)
			{
				Assert.Equal("Bob", game.Stored().Name);
			}
		}
	}

	[Fact]
	public void SupportOpensItsAddressAndAboutCreditsAndKeywordHelpOpenAndClose()
	{
		List<string> opened = new List<string>();
		// URLs the game asks to open are collected here; the handler is removed in the finally
		// block so later tests do not feed this list.
		Action<string> onUrl = (string url) => opened.Add(url);
		EngineHost.UrlOpened += onUrl;
		try
		{
			using (GameSession game = new GameSession())
			{
				game.EnterMainMenu("Bob");
				game.Run("tap SysBarUI.goChild2.System");
				game.Until("SystemUI.sysAboutBtn");
				game.Run("call SystemUI.OnBtnSystemContactUs");
				// Contact opens exactly one URL, the static support address.
				Assert.Equal(new List<string> { NetGameEngine.CustomerSupportAddress }, opened);

				game.Run("call SystemUI.OnBtnSystemAbout");
				string screen = game.Until("SystemUI.aboutLab");
				Assert.Contains("\"Card Game 1.0.7\\n© The Card Game team. All rights reserved.\"", screen);
				Assert.DoesNotContain("SystemUI.sysAboutBtn", screen);
				// The credits and keyword pages are checked on the component's own fields, read
				// from this live SystemUI.
				SystemUI system = Open<SystemUI>();
				game.Run("call SystemUI.OnBtnSysCredits");
				game.Run("wait 1");
				Assert.True(system.creditsUI.activeSelf);
				Assert.DoesNotContain("SystemUI.aboutLab", game.Run("show"));
				// Back from the credits is the about page, then the menu.
				game.Run("call SystemUI.OnBtnSystemBack");
				game.Until("SystemUI.aboutLab");
				Assert.False(system.creditsUI.activeSelf);
				game.Run("call SystemUI.OnBtnSystemBack");
				game.Until("SystemUI.sysAboutBtn");

				game.Run("call SystemUI.OnBtnSystemKeyWord");
				game.Run("wait 1");
				Assert.True(system.keyWordUI.activeSelf);
				Assert.DoesNotContain("SystemUI.sysAboutBtn", game.Run("show"));
				game.Run("call SystemUI.OnBtnSystemBack");
				game.Until("SystemUI.sysAboutBtn");
				Assert.False(system.keyWordUI.activeSelf);
			}
		}
		finally
		{
			EngineHost.UrlOpened -= onUrl;
		}
	}

	[Fact]
	public void WithoutASupportAddressContactSaysComingSoon()
	{
		// The address is static and shared with other tests, so it is saved here and put back in
		// the finally block.
		string address = NetGameEngine.CustomerSupportAddress;
		List<string> opened = new List<string>();
		Action<string> onUrl = (string url) => opened.Add(url);
		EngineHost.UrlOpened += onUrl;
		try
		{
			using (GameSession game = new GameSession())
			{
				game.EnterMainMenu("Bob");
				game.Run("tap SysBarUI.goChild2.System");
				// Emptied only after the menu is open, just before contact is pressed, so the game
				// sees no address and shows a popup in place of opening a URL.
				NetGameEngine.CustomerSupportAddress = "";
				game.Run("call SystemUI.OnBtnSystemContactUs");
				game.Until("PopUI.lblDesc: \"Coming soon.\"");
				Assert.Empty(opened);
			}
		}
		finally
		{
			NetGameEngine.CustomerSupportAddress = address;
			EngineHost.UrlOpened -= onUrl;
		}
	}

	// A new visitor up to the main menu, or to the download offer that comes before it.
	static string NewVisitor(GameSession game, string nick, string until)
	{
		// Every visitor takes the same path: nickname, avatar id 1, OK, then btn2 on the popup
		// that follows. The screen text that satisfied Until is returned to the caller.
		game.Until("Tap to start");
		game.Run("call CoverUI.OnCoverClicked");
		game.Until("UserSetInfoUI");
		game.Run("type UserSetInfoUI.inputUsername " + nick);
		game.Run("call UserSetInfoUI.OnSelectId 1");
		game.Run("call UserSetInfoUI.OnBtnOk");
		game.Until("PopUI");
		game.Run("tap PopUI.btn2");
		return game.Until(until);
	}

	[Fact]
	public void TheExtraDownloadIsPutOffOfferedAgainThenDownloadedForItsReward()
	{
		using (GameSession game = new GameSession())
		{
			// With extra bundles set on the server a new visitor is shown the download offer
			// before the main menu.
			game.Server.ExtraBundles = 2;
			string screen = NewVisitor(game, "Bob", "DownloadUI.downloadLater");
			Assert.Contains("DownloadUI.donwloadInfo: \"Download the extra content now?\"", screen);
			// Csv/Rewards `download`: 200 money and a basic pack.
			Assert.Contains("TownHallRewardUI[0].Num: \"200\"", screen);
			Assert.Contains("TownHallRewardUI[1].Num: \"1\"", screen);
			Assert.DoesNotContain("MainMenuUI", screen);

			game.Run("tap DownloadUI.downloadLater");
			game.Until("MainMenuUI");
			// Putting the offer off gives no reward: money stays at 1000.
			game.Until("PlayerInfoBar.lblMoney: \"1000\"");

			Restart(game);
			game.Until("DownloadUI.downloadSure");
			game.Run("tap DownloadUI.downloadSure");
			game.Until("MainMenuUI");
			// Downloading after the restart adds the 200 reward: 1000 + 200 = 1200.
			game.Until("PlayerInfoBar.lblMoney: \"1200\"");
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(1, game.Stored().DownloadPackage);
				Assert.Equal(1200, game.Stored().Money);
				// The stored record marks the package as downloaded and holds the reward's basic
				// pack in Packs[0].
				Assert.Equal(3, game.Stored().Packs[0]);
			}

			// Downloaded once, it is not offered again.
			Restart(game);
			screen = game.Until("MainMenuUI");
			Assert.DoesNotContain("DownloadUI", screen);
		}
	}

	[Fact]
	public void TheDownloadRewardComesOnceAPlayer()
	{
		using (GameSession game = new GameSession())
		{
			game.Server.ExtraBundles = 1;
			NewVisitor(game, "Bob", "DownloadUI.downloadSure");
			game.Run("tap DownloadUI.downloadSure");
			game.Until("PlayerInfoBar.lblMoney: \"1200\"");

			// The game is installed again: the same player on a device without the bundles.
			game.DataPath = System.IO.Directory.CreateTempSubdirectory("game-test").FullName;
			EngineHost.PersistentDataPath = game.DataPath;
			Restart(game);
			string screen = game.Until("DownloadUI.downloadSure");
			// The offer comes again, since the device lacks the bundles, but without a reward
			// panel.
			Assert.DoesNotContain("TownHallRewardUI", screen);
			game.Run("tap DownloadUI.downloadSure");
			game.Until("MainMenuUI");
			// Waits a second so any late reward would have time to show before money is checked.
			game.Run("wait 1");
			Assert.Contains("PlayerInfoBar.lblMoney: \"1200\"", game.Run("show"));
			lock (game.Server.SyncRoot)
			{
				// Money stays 1200 on the server too, so the reward was paid once per player.
				Assert.Equal(1200, game.Stored().Money);
			}
		}
	}

	[Fact]
	public void TheCardPacksAndADeckCardAreSharedWithAScreenshot()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			// The menu's own buttons, each tapped twice: the game set, then (below) the decks.
			game.Run("call MainMenuUI.OnOtherClicked");
			game.Run("call MainMenuUI.OnOtherClicked");
			game.Until("GameSetUI");
			game.Run("call GameSetUI.OnVaultClicked");
			game.Until("OpenCardsUI");
			game.Run("call OpenCardsUI.OnBtnShare");
			string screen = game.Until("ShareItemUI.lblInfo: \"Look what I found in a pack!\"");
			Assert.Contains("ShareItemUI.lblTitle: \"Share\"", screen);
			// The share page carries a screenshot texture, not only its text.
			Assert.NotNull(Open<ShareItemUI>().texShot.mainTexture);
			// Leaving the vault closes the share.
			game.Run("call OpenCardsUI.OnBtnBack");
			game.Until("GameSetUI");
			game.Run("wait 0.5");
			// Half a second after leaving, no ReceptionUI may remain on screen.
			Assert.DoesNotContain("ReceptionUI", game.Run("show"));

			game.Run("call GameSetUI.OnBtnBack");
			game.Until("MainMenuUI");
			game.Run("call MainMenuUI.OnDeckClicked");
			game.Run("call MainMenuUI.OnDeckClicked");
			game.Until("DecksUI.cardsScroLabel");
			// Tapping the first deck opens its card editor, whose first card offers a share.
			game.Run("tap GameUIDeck[0]");
			game.Until("DeckUIEditCard[0].lblCardName");
			game.Run("call DeckUIEditCard[0].OnShare");
			game.Until("ShareItemUI.lblInfo: \"Look at this card!\"");
			game.Run("call ShareItemUI.Close");
			game.Run("wait 0.5");
			screen = game.Run("show");
			Assert.DoesNotContain("ReceptionUI", screen);
			// Closing the share removes ReceptionUI but leaves the deck editor open underneath.
			Assert.Contains("DeckUIEditCard[0].lblCardName", screen);
		}
	}
}
