extern alias server;

using System;
using System.IO;
using Xunit;
using ServerPlayer = server::GameServer.Player;

// The town hall's mail, notices and gift codes and the events board.
public class TownHallTests
{
	// The town hall from the bottom bar: the reward tab is on, the prefab's toggle would then build it.
	static void OpenTownHall(GameSession game)
	{
		game.Run("tap SysBarUI.goChild1.TownHall");
		game.Until("TownHallUI");
		game.Run("call TownHallUI.OnToggleChanged");
	}

	static void OpenTab(GameSession game, int tab)
	{
		game.Run("tap TownHallUI.tglType[" + tab + "]");
		game.Run("call TownHallUI.OnToggleChanged");
	}

	// The claim tab from the bottom bar's claim button.
	static void OpenClaim(GameSession game)
	{
		game.Run("tap SysBarUI.goChild2.Claim");
		game.Until("TownHallUI");
		game.Run("call TownHallUI.OnToggleChanged");
		game.Until("TownHallUI.claimInput");
	}

	const string REDEEMED = "PopUI.lblDesc: \"Gift code redeemed! Your rewards are on the way.\"";

	// Types the code, claims it and waits for the answer's message, which it closes.
	static void Claim(GameSession game, string code, string answer)
	{
		game.Run("type TownHallUI.claimInput " + code);
		game.Run("call TownHallUI.ClaimPrize");
		game.Until(answer);
		game.Run("tap PopUI.btn1");
	}

	[Fact]
	public void CollectedMailRewardsReachThePlayerAndTheMailLeavesTheList()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Ann");
			int packs, tickets;
			lock (game.Server.SyncRoot)
			{
				packs = game.Stored().Packs[0];
				tickets = game.Stored().Ticket;
			}
			OpenTownHall(game);
			game.Until("TownHallMessageUI[1].title: \"Welcome\"");

			// A row opens on a tap and shows its rewards and the button that collects them.
			game.Run("tap TownHallMessageUI[0].bg");
			string screen = game.Until("TownHallMessageUI[0].rewardGetButton");
			Assert.Contains("TownHallMessageUI[0].title: \"First steps\"", screen);
			game.Run("tap TownHallMessageUI[0].rewardGetButton");
			screen = game.Until("lblGold: \"120\"");
			Assert.Contains("ReceptionUI.lblTitle: \"Reward collected!\"", screen);
			Assert.Contains("TownHallMessageUI.title: \"Welcome\"", screen);
			Assert.DoesNotContain("TownHallMessageUI[1]", screen);

			game.Run("tap TownHallMessageUI.bg");
			game.Until("TownHallMessageUI.rewardGetButton");
			game.Run("tap TownHallMessageUI.rewardGetButton");
			screen = game.Until("lblMoney: \"1200\"");
			Assert.Contains("ReceptionUI.lblInfo: \"Welcome\"", screen);
			Assert.DoesNotContain("TownHallMessageUI", screen);

			lock (game.Server.SyncRoot)
			{
				ServerPlayer p = game.Stored();
				Assert.Empty(p.Mails);
				Assert.Equal(1200, p.Money);
				Assert.Equal(120, p.Gold);
				Assert.Equal(tickets + 1, p.Ticket);
				Assert.Equal(packs + 1, p.Packs[0]);
			}
		}
	}

	[Fact]
	public void TheNoticesReadInTheTownHallAndTheBroadcastsScrollBy()
	{
		using (GameSession game = new GameSession())
		{
			game.Server.Notices.Add(new string[] { "Maintenance", "The servers rest on Tuesday morning." });
			game.Server.Broadcasts.Add("Double gold this weekend.");
			game.EnterMainMenu("Ann");
			// The second broadcast follows the first; after the last one the bar hides.
			game.Until("UIScrollText.mLabel: \"Double gold this weekend.\"");
			for (int i = 0; i < 100 && game.Run("show").Contains("ScrollTextBar"); i++)
			{
				game.Run("wait 0.5");
			}
			Assert.DoesNotContain("ScrollTextBar", game.Run("show"));

			OpenTownHall(game);
			OpenTab(game, 1);
			game.Until("\"Maintenance\"");
			// Once the mail list has faded out.
			game.Run("wait 1");
			string screen = game.Run("show");
			Assert.Contains("TownHallMessageUI[0].title: \"Maintenance\"", screen);
			Assert.Contains("TownHallMessageUI[1].title: \"Welcome\"", screen);
			Assert.DoesNotContain("rewardGetButton", screen);
			game.Run("tap TownHallMessageUI[0].bg");
			game.Until("TownHallMessageUI[0].content: \"The servers rest on Tuesday morning.\"");
		}
	}

	[Fact]
	public void RedeemedGiftCodesGrantTheirRewards()
	{
		using (GameSession game = new GameSession())
		{
			game.Server.SetGiftCode("SPRING", "6,0,50");
			game.Server.SetGiftCode("STARTER", "4,0,300|8,2,1");
			game.EnterMainMenu("Ann");
			OpenClaim(game);
			Claim(game, "SPRING", REDEEMED);
			Claim(game, "STARTER", REDEEMED);
			lock (game.Server.SyncRoot)
			{
				ServerPlayer p = game.Stored();
				Assert.Equal(150, p.Gold);
				Assert.Equal(1300, p.Money);
				Assert.Equal(1, p.Packs[1]);
			}
		}
	}

	[Fact]
	public void AnUnknownCodeAndACodeUsedTwiceShowTheirMessages()
	{
		using (GameSession game = new GameSession())
		{
			game.Server.SetGiftCode("SPRING", "6,0,50");
			game.EnterMainMenu("Ann");
			OpenClaim(game);
			Claim(game, "AUTUMN", "PopUI.lblDesc: \"That gift code is not valid.\\n(code:4101)\"");
			Claim(game, "SPRING", REDEEMED);
			Claim(game, "SPRING", "PopUI.lblDesc: \"That gift code was already used.\\n(code:4102)\"");
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(150, game.Stored().Gold);
			}
		}
	}

	[Fact]
	public void TheEventsBoardShowsTheLoginRewardsTheNoticesAndTheDailyQuestsProgressAfterAMatch()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Ann");
			// On the main menu the bottom bar's middle button opens the board on its notices.
			game.Run("tap SysBarUI.btnMain");
			string screen = game.Until("LoginRewardUI.UITotialInfo: \"1 days\"");
			Assert.Contains("NoticeUI.root.titlePrefab(Clone): \"Notices\"", screen);
			Assert.Contains(".title: \"Welcome\"", screen);
			// Today's reward is in the strip, and flies off as it is given.
			Assert.Contains(".lblDays: \"1 days\"", screen);
			game.UntilGone(".lblDays: \"1 days\"");
			game.Run("call LoginRewardUI.ShowAllReward");
			screen = game.Until(".info: \"7 days\"");
			Assert.Contains("BoardDetailUI.titleLab: \"Total login days\"", screen);
			game.Run("call BoardUI.OnBtnPrevious");
			screen = game.Until("QuestUI.root.titlePrefab(Clone): \"Daily quest\"");
			Assert.Contains("QuestItemUI[1].title: \"Battle Ready\"", screen);
			Assert.Contains("QuestItemUI[1].progressLab: \"0/5\"", screen);
			game.Run("call BoardUI.OnClicked");

			// A bar fight the player gives up at once against the plain opponent.
			game.Run("call MainMenuUI.OnPvpClicked");
			game.Run("call MainMenuUI.OnPvpClicked");
			game.Until("MatchPrepareUI");
			game.Run("call MatchPrepareUI.OnBtnStartBattle");
			game.Until("MatchUIPlayer[1].lblName");
			game.Run("call MatchUIMain.OnBtnSurrender");
			game.Until("MatchResultUI");
			// A tap leaves the result once its count-up has run.
			for (int i = 0; i < 30 && !game.Run("show").Contains("MatchPrepareUI"); i++)
			{
				game.Run("wait 1");
				game.Run("call MatchResultUI.OnClick");
			}
			game.Until("MatchPrepareUI");
			game.Run("call MatchPrepareUI.OnBtnBack");
			game.Until("MainMenuUI");

			game.Run("tap SysBarUI.btnMain");
			game.Until("NoticeUI.root.titlePrefab(Clone)");
			game.Run("call BoardUI.OnBtnPrevious");
			screen = game.Until("QuestItemUI[1].progressLab: \"1/5\"");
			Assert.Contains("QuestItemUI[0].progressLab: \"0/3\"", screen);
			// Card Play counts the creatures played: none before the surrender.
			Assert.Contains("QuestItemUI[3].progressLab: \"0/10\"", screen);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(1, game.Stored().FindProgress(game.Stored().Quests, 2).Value);
			}

			// Closed while its page still turns, the board turns its pages again the next time it opens.
			game.Run("call BoardUI.OnBtnNext");
			game.Run("call BoardUI.OnClicked");
			game.Run("tap SysBarUI.btnMain");
			game.Until("NoticeUI.root.titlePrefab(Clone)");
			game.Run("call BoardUI.OnBtnPrevious");
			game.Until("QuestItemUI[1].progressLab: \"1/5\"");
		}
	}

	[Fact]
	public void ClosingTheBoardWhileTodaysRewardFliesDropsItWithoutAnError()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Ann");
			TextWriter stderr = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				game.Run("tap SysBarUI.btnMain");
				game.Until(".lblDays: \"1 days\"");
				// Closed before the reward's flight ends: the hidden reward's tween stops with it.
				game.Run("call BoardUI.OnClicked");
				game.Run("wait 3");
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.DoesNotContain("Exception", log.ToString());
			game.Run("tap SysBarUI.btnMain");
			Assert.DoesNotContain(".lblDays: \"1 days\"", game.Until("LoginRewardUI.UITotialInfo: \"1 days\""));
		}
	}
}
