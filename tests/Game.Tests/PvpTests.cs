extern alias server;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using Duel = server::GameServer.Duel;
using HeroState = server::GameServer.HeroState;
using PlayerDeck = server::GameServer.PlayerDeck;
using ServerPlayer = server::GameServer.Player;
using StandInServer = server::GameServer.StandInServer;

// Bar fights and ladder matches from the main menu, the bar-fight invitation, cancelling matchmaking and friend
// challenges. A second player is a RemotePlayer process.
public class PvpTests
{
	// The main menu's battle item: a first tap selects it, a second opens the bar-fight prepare screen.
	static void OpenBarFight(Driver d)
	{
		d.Run("call MainMenuUI.OnItemClicked 0");
		d.Run("call MainMenuUI.OnItemClicked 0");
		d.Until("MatchPrepareUI");
	}

	// The prepare screen's ladder toggle (the two mode toggles are one group; the prefab wired their change).
	static void ChooseLadder(Driver d)
	{
		d.Run("tap MatchPrepareUI.tglType[0]");
		d.Run("call MatchPrepareUI.OnToggleChanged");
	}

	// The in-match menu's surrender.
	static void Surrender(Driver d)
	{
		d.Run("call MatchUIMain.OnBtnSystem");
		d.Run("call MatchUIMain.OnBtnSurrender");
	}

	// Taps the result screen until it answers (it takes taps once its rewards have shown) with the text.
	static string TapResultUntil(Driver d, string text)
	{
		for (int i = 0; i < 100; i++)
		{
			string screen = d.Run("show");
			if (screen.Contains(text))
				return screen;
			d.Run("call MatchResultUI.OnClick");
			d.Run("wait 0.2");
		}
		return d.Until(text, 1);
	}

	// The same device starting the program again on the same server: tap the cover, the main menu.
	// The friends screen's tab (its toggles are one group; the prefab wired their change).
	static void FriendTab(Driver d, int tab)
	{
		d.Run("tap FriendUI.tglType[" + tab + "]");
		d.Run("call FriendUI.OnToggleChanged");
	}

	// Ann's friend request to Bob from a search result, which Bob accepts; Ann is left on her friends list.
	static void MakeFriends(Driver ann, Driver bob, long bobUid)
	{
		ann.Run("tap SysBarUI.goChild1.Social");
		ann.Until("FriendUI");
		FriendTab(ann, 1);
		ann.Run("type FriendUI.searchInput " + bobUid);
		ann.Run("tap FriendUI.searchButton");
		ann.Until("RecentItemUI[3].Name: \"Bob\"");
		ann.Run("tap FriendUI.searchResult.InivateButton");
		ann.Until("\"Friend request sent.\"");
		ann.Run("tap PopUI.btn1");
		bob.Run("tap SysBarUI.goChild1.Social");
		bob.Until("FriendUI");
		FriendTab(bob, 2);
		string request = Regex.Match(bob.Until("\"Ann wants to be your friend.\""), @"(InivateItemUI(\[\d+\])?)\.userName").Groups[1].Value;
		bob.Run("tap " + request + ".AcceptButton");
		FriendTab(ann, 0);
		ann.Until("FriendItemUI.friendName: \"Bob\"");
		ann.Run("tap FriendItemUI.bg");
	}

	// Ann's challenge from her friends list, as Bob sees it.
	static void Challenge(Driver ann, Driver bob)
	{
		ann.Run("tap FriendItemUI.friendDualButton");
		ann.Until("\"Waiting for Bob to answer...\"");
		bob.Until("\"Ann challenges you to a duel!\"");
	}

	// Runs frames until the screen no longer holds the text.
	// Runs frames until the server stand-in holds what the test asks.
	static void UntilStored(Driver d, StandInServer srv, Func<bool> stored)
	{
		for (int i = 0; i < 300; i++)
		{
			lock (srv.SyncRoot)
			{
				if (stored())
					return;
			}
			d.Run("wait 0.1");
		}
		Assert.Fail("never stored");
	}

	[Fact]
	public void ABarFightWithAChosenDeckAndHeroSkillIsPlayedToItsResult()
	{
		string device = "t-" + Guid.NewGuid().ToString("N");
		using (GameSession first = new GameSession(null, device))
		{
			StandInServer srv = first.Server;
			first.EnterMainMenu("Ann");
			// Arranged: a second valid deck "Sage" (hero 2, the starter's cards) in slot 1, and hero 2 at level 3,
			// which unlocks its second skill (22) beside its first (21); the third (23) stays locked.
			ServerPlayer p = srv.FindPlayerByAccount(device);
			lock (srv.SyncRoot)
			{
				PlayerDeck d = p.Decks[1];
				d.Name = "Sage";
				d.Hero = 2;
				d.Cards.AddRange(p.Decks[0].Cards);
				d.Empty = false;
				HeroState h = p.FindHero(2);
				h.Level = 3;
				h.Skills.Add(22);
			}
			GameSession game = first.StartAgain(device);
			OpenBarFight(game);
			game.Until("PrepareDeckUI[1].nameDeck: \"Sage\"");
			game.Run("tap PrepareDeckUI[1]");
			game.Until("MatchPrepareUI.selName: \"Sage\"");
			// The second skill; then the locked third, which a tap does not select.
			game.Run("tap PrepareSkillUI[1]");
			game.Run("tap PrepareSkillUI[2]");
			game.Run("call MatchPrepareUI.OnBtnStartBattle");
			game.Until("Looking for an opponent...");
			game.Until("MatchUIPlayer[1].lblName");
			List<Duel> duels = srv.Duels();
			Assert.Single(duels);
			string opponent;
			lock (srv.SyncRoot)
			{
				Assert.Equal(StandInServer.KIND_BAR, duels[0].Kind);
				Assert.Equal(1, duels[0].Seats[0].DeckIndex);
				Assert.Equal(2, duels[0].Seats[0].Hero);
				Assert.Equal(22, duels[0].Seats[0].Skill);
				Assert.False(duels[0].Seats[1].Human);
				opponent = duels[0].Seats[1].Name;
			}
			Assert.Contains("MatchUIPlayer[1].lblName: \"" + opponent + "\"", game.Run("show"));

			Surrender(game);
			game.Until("MatchResultUI.lblOppName: \"" + opponent + "\"");
			string prepare = TapResultUntil(game, "MatchPrepareUI");
			Assert.Contains("MatchPrepareUI.tglType[1]: toggle on", prepare);
			lock (srv.SyncRoot)
			{
				Assert.Equal(1, p.FindHero(2).Losses);
				Assert.Equal(0, p.FindHero(1).Losses);
				Assert.Equal(1, p.Matches);
				Assert.Empty(srv.Duels());
			}
		}
	}

	[Fact]
	public void ThePrepareScreenWithoutAValidDeckKeepsTheBattleButtonOff()
	{
		string device = "t-" + Guid.NewGuid().ToString("N");
		using (GameSession first = new GameSession(null, device))
		{
			StandInServer srv = first.Server;
			first.EnterMainMenu("Ann");
			// Arranged: the starter deck one card short, as a save of 39 cards leaves it.
			lock (srv.SyncRoot)
			{
				PlayerDeck d = srv.FindPlayerByAccount(device).Decks[0];
				d.Cards.RemoveAt(0);
				d.Available = 3;
			}
			GameSession game = first.StartAgain(device);
			OpenBarFight(game);
			string screen = game.Until("MatchPrepareUI.btnBattle: button off");
			Assert.DoesNotContain("MatchPrepareUI.selName", screen);
			Assert.Contains("PrepareDeckUI[0].nameDeck: \"Starter\"", screen);
			// The short deck takes no touch, and the battle button none.
			Assert.Throws<Exception>(() => game.Run("tap PrepareDeckUI[0]"));
			Assert.Throws<Exception>(() => game.Run("tap MatchPrepareUI.btnBattle"));
			Assert.Contains("MatchPrepareUI.btnBattle: button off", game.Run("show"));
			Assert.Empty(srv.Duels());
		}
	}

	[Fact]
	public void ALadderMatchFromTheToggleEndsWithTheLadderResultAndRank()
	{
		string device = "t-" + Guid.NewGuid().ToString("N");
		using (GameSession first = new GameSession(null, device))
		{
			StandInServer srv = first.Server;
			string bobDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer bob = new RemotePlayer(first.Url, bobDevice))
			{
				first.EnterMainMenu("Ann");
				bob.EnterMainMenu("Bob");
				// Arranged: both in the top grade, where places count, Bob a little ahead of Ann.
				ServerPlayer a = srv.FindPlayerByAccount(device), b = srv.FindPlayerByAccount(bobDevice);
				lock (srv.SyncRoot)
				{
					a.Ladder.Grade = 1;
					b.Ladder.Grade = 1;
					b.Ladder.Score = 1010;
					// Ann's heroes one win short of level 3, which opens their second skill.
					a.Heroes.ForEach(h => { h.Level = 2; h.Exp = 59; });
				}
				GameSession ann = first.StartAgain(device);
				srv.MatchWaitSeconds = 60;
				OpenBarFight(ann);
				ChooseLadder(ann);
				string prepare = ann.Until("MatchPrepareUI.tglType[1]: toggle off");
				Assert.Contains("MatchPrepareUI.tglType[0]: toggle on", prepare);
				Assert.Contains("MatchPrepareUI.lblGrade: \"1\"", prepare);
				ann.Run("call MatchPrepareUI.OnBtnStartBattle");
				ann.Until("Looking for an opponent...");
				OpenBarFight(bob);
				ChooseLadder(bob);
				bob.Run("call MatchPrepareUI.OnBtnStartBattle");
				string match = ann.Until("MatchUIPlayer[1].lblName: \"Bob\"");
				Assert.Contains("MatchUILadder[0].lblLadderGrade: \"1\"", match);
				List<Duel> duels = srv.Duels();
				Assert.Single(duels);
				Assert.Equal(StandInServer.KIND_LADDER, duels[0].Kind);

				// Bob gives up: Ann's win takes her past him.
				bob.Until("MatchUIPlayer[1].lblName: \"Ann\"");
				Surrender(bob);
				ann.Until("MatchResultUI.lblOppName: \"Bob\"");
				string ladder = TapResultUntil(ann, "MatchResultUI.lblRank: \"1\"");
				Assert.Contains("MatchResultUI.lblLadderGrade: \"1\"", ladder);
				ann.Until("MatchResultUI.lblSkill: \"Rally\"");
				prepare = TapResultUntil(ann, "MatchPrepareUI");
				Assert.Contains("MatchPrepareUI.tglType[0]: toggle on", prepare);
				lock (srv.SyncRoot)
				{
					Assert.Equal(1, a.Ladder.Grade);
					Assert.Equal(1, a.Ladder.Level);
					Assert.Equal(1025, a.Ladder.Score);
					Assert.Equal(985, b.Ladder.Score);
				}

				// Alone in the queue, Ann meets the plain opponent at her own grade.
				srv.MatchWaitSeconds = 1;
				ann.Run("call MatchPrepareUI.OnBtnStartBattle");
				ann.Until("MatchUILadder[1].lblLadderGrade: \"1\"");
			}
		}
	}

	[Fact]
	public void ASecondPlayersBarFightInvitesAndTheTappedInvitationLeadsToTheirMatch()
	{
		using (GameSession game = new GameSession())
		{
			StandInServer srv = game.Server;
			srv.MatchWaitSeconds = 60;
			string bobDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer bob = new RemotePlayer(game.Url, bobDevice))
			{
				game.EnterMainMenu("Ann");
				bob.EnterMainMenu("Bob");
				// An invitation that comes while the prepare screen is open is dropped.
				OpenBarFight(bob);
				OpenBarFight(game);
				game.Run("call MatchPrepareUI.OnBtnStartBattle");
				game.Until("LoadUI.btnCancel: button on");
				Assert.DoesNotContain("Tap to join", bob.Run("show"));
				game.Run("tap LoadUI.btnCancel");
				game.Until("\"Matchmaking cancelled.\"");
				game.Run("tap PopUI.btn1");

				bob.Run("call MatchPrepareUI.OnBtnBack");
				bob.Until("MainMenuUI");
				game.Run("call MatchPrepareUI.OnBtnStartBattle");
				bob.Until("PlayerInfoBar.currentFMInfo: button on \"Someone wants a bar fight! Tap to join.\"");
				bob.Run("tap PlayerInfoBar.currentFMInfo");
				string prepare = bob.Until("MatchPrepareUI");
				Assert.Contains("MatchPrepareUI.tglType[1]: toggle on", prepare);
				bob.Run("call MatchPrepareUI.OnBtnStartBattle");
				game.Until("MatchUIPlayer[1].lblName: \"Bob\"");
				bob.Until("MatchUIPlayer[1].lblName: \"Ann\"");
				lock (srv.SyncRoot)
				{
					// The second invitation was the one taken.
					Assert.Equal(2, srv.FindPlayerByAccount(bobDevice).Attraction);
				}
				List<Duel> duels = srv.Duels();
				Assert.Single(duels);
				Assert.Equal(StandInServer.KIND_BAR, duels[0].Kind);
			}
		}
	}

	[Fact]
	public void CancellingMatchmakingReturnsToThePrepareScreenWithItsMessage()
	{
		using (GameSession game = new GameSession())
		{
			game.Server.MatchWaitSeconds = 60;
			game.EnterMainMenu("Ann");
			OpenBarFight(game);
			game.Run("call MatchPrepareUI.OnBtnStartBattle");
			game.Until("Looking for an opponent...");
			// The back key cancels only once the cancel button shows.
			game.Run("key Escape");
			game.Run("wait 1");
			Assert.Contains("LoadUI", game.Run("show"));
			game.Until("LoadUI.btnCancel: button on");
			game.Run("tap LoadUI.btnCancel");
			string screen = game.Until("\"Matchmaking cancelled.\"");
			Assert.Contains("MatchPrepareUI.btnBattle: button on", screen);
			Assert.DoesNotContain("LoadUI", screen);

			// The cancelled seat left the queue: a new start meets the plain opponent in the only duel.
			game.Server.MatchWaitSeconds = 0;
			game.Run("tap PopUI.btn1");
			game.Run("call MatchPrepareUI.OnBtnStartBattle");
			game.Until("MatchUIPlayer[1].lblName");
			Assert.Single(game.Server.Duels());
		}
	}

	[Fact]
	public void AFriendChallengeIsSentCancelledRefusedAndAcceptedAndItsMatchPlayed()
	{
		using (GameSession ann = new GameSession())
		{
			StandInServer srv = ann.Server;
			string annDevice = UnityEngine.EngineHost.DeviceId;
			string bobDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer bob = new RemotePlayer(ann.Url, bobDevice))
			{
				ann.EnterMainMenu("Ann");
				bob.EnterMainMenu("Bob");
				ServerPlayer a = srv.FindPlayerByAccount(annDevice), b = srv.FindPlayerByAccount(bobDevice);
				MakeFriends(ann, bob, b.Uid);

				// Sent, then cancelled while Bob still sees it: his late acceptance is turned down with its message.
				Challenge(ann, bob);
				ann.Run("tap PopUI.btn1");
				UntilStored(ann, srv, () => a.ChallengeWith == 0 && b.ChallengeWith == 0);
				bob.Run("tap PopUI.btn1");
				bob.Until("The challenge is no longer open.");
				bob.Run("tap PopUI.btn1");

				// Sent again and refused: Ann's wait ends.
				Challenge(ann, bob);
				bob.Run("tap PopUI.btn2");
				ann.UntilGone("Waiting for Bob");
				Assert.Contains("FriendItemUI.friendName: \"Bob\"", ann.Run("show"));
				lock (srv.SyncRoot)
				{
					Assert.Equal(0, a.ChallengeWith);
					Assert.Equal(0, b.ChallengeWith);
				}

				// Sent a third time and accepted: both prepare the challenge, meet, and Bob gives up.
				Challenge(ann, bob);
				bob.Run("tap PopUI.btn1");
				ann.Until("MatchPrepareUI");
				bob.Until("MatchPrepareUI");
				lock (srv.SyncRoot)
				{
					Assert.True(a.ChallengeAccepted);
					Assert.Equal(b.Uid, a.ChallengeWith);
				}
				ann.Run("call MatchPrepareUI.OnBtnStartBattle");
				bob.Run("call MatchPrepareUI.OnBtnStartBattle");
				ann.Until("MatchUIPlayer[1].lblName: \"Bob\"");
				bob.Until("MatchUIPlayer[1].lblName: \"Ann\"");
				List<Duel> duels = srv.Duels();
				Assert.Single(duels);
				Assert.Equal(StandInServer.KIND_CHALLENGE, duels[0].Kind);
				Surrender(bob);
				// Ann's result screen with the money her win brought.
				ann.Until("MatchResultUI.lblMoney: \"X20\"");
				lock (srv.SyncRoot)
				{
					Assert.Equal(1, a.Wins);
					Assert.Equal(1, b.Matches);
					Assert.Equal(0, b.Wins);
				}
			}
		}
	}

	[Fact]
	public void LeavingTheChallengePrepareScreenEndsTheChallengeForTheFriend()
	{
		using (GameSession ann = new GameSession())
		{
			StandInServer srv = ann.Server;
			string bobDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer bob = new RemotePlayer(ann.Url, bobDevice))
			{
				ann.EnterMainMenu("Ann");
				bob.EnterMainMenu("Bob");
				ServerPlayer b = srv.FindPlayerByAccount(bobDevice);
				MakeFriends(ann, bob, b.Uid);
				Challenge(ann, bob);
				bob.Run("tap PopUI.btn1");
				ann.Until("MatchPrepareUI");
				bob.Until("MatchPrepareUI");
				ann.Run("call MatchPrepareUI.OnBtnBack");
				ann.Until("MainMenuUI");
				bob.Until("\"The challenge has ended.\"");
				bob.Run("tap PopUI.btn1");
				bob.Until("MainMenuUI");
				lock (srv.SyncRoot)
				{
					Assert.Equal(0, b.ChallengeWith);
					Assert.False(b.ChallengeAccepted);
				}
				Assert.Empty(srv.Duels());
			}
		}
	}
}
