extern alias server;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Account = server::GameServer.Account;
using Player = server::GameServer.Player;
using StandInServer = server::GameServer.StandInServer;

// Accounts and entering the game, from the program's start. A player
// coming back is a second session on the same server: a new program on the same device, or on another one.
public class EntryTests
{
	// Runs each program in turn on one server, which then stops.
	static void OnOneServer(params Action<StandInServer>[] programs)
	{
		// The server outlives every lambda in the loop, which is what lets a later session find
		// what an earlier one stored.
		StandInServer server = StandInServer.Start(GameSession.FreePorts(), null);
		try
		{
			foreach (Action<StandInServer> program in programs)
				program(server);
		}
		finally
		{
			// Stopping in finally means a failed assertion in any program still stops the server
			// before the exception leaves.
			server.Stop();
		}
	}

	// From the cover's switch button to the login screen's name and password panel.
	static void OpenLoginPanel(GameSession game, string panel)
	{
		game.Until("\"Tap to start\"");
		// The switch button comes first; the panel method named by the caller then picks register
		// or login.
		game.Run("call CoverUI.OnBtnSwitch");
		game.Run("call NewGameUI." + panel);
		// Returning only once the username field shows lets callers type into it straight away.
		game.Until("LoginPanelUI.inputUsername");
	}

	static void Register(GameSession game, string name, string password, string confirm)
	{
		OpenLoginPanel(game, "OnBtnRegist");
		game.Run("type LoginPanelUI.inputUsername " + name);
		game.Run("type LoginPanelUI.inputPassword " + password);
		game.Run("type LoginPanelUI.inputConfirm " + confirm);
		// No wait follows: the caller's next Until decides whether this went on to UserSetInfoUI
		// or stayed with an error text.
		game.Run("call LoginPanelUI.OnLoginPanelOk");
	}

	static void CreatePlayer(GameSession game, string nick, int avatar)
	{
		// The nickname screen is reached after a cover tap, a registration or a third-party
		// sign-in, so all three paths share this helper.
		game.Until("UserSetInfoUI.inputUsername");
		game.Run("type UserSetInfoUI.inputUsername " + nick);
		game.Run("call UserSetInfoUI.OnSelectId " + avatar);
		game.Run("call UserSetInfoUI.OnBtnOk");
		game.Until("Welcome! Play the tutorial?");
	}

	static void SkipTutorial(GameSession game)
	{
		// In these PopUI prompts btn2 is the refusing answer and btn1 the accepting one, as the
		// logout and exit tests show.
		game.Run("tap PopUI.btn2");
		game.Until("MainMenuUI");
	}

	// A bar fight against the server's plain opponent, left while it runs: the program ends, and with it its
	// connections; the server keeps the duel for the player's return.
	static void LeaveARunningDuel(StandInServer server, string device)
	{
		using (GameSession game = new GameSession(server, device))
		{
			game.EnterMainMenu("Bob");
			game.Run("call MainMenuUI.OnItemClicked 0");
			game.Run("call MainMenuUI.OnItemClicked 0");
			game.Until("MatchPrepareUI");
			game.Run("call MatchPrepareUI.OnBtnStartBattle");
			// The opponent's name label appearing means the duel is running before the session is
			// disposed and its connections close.
			game.Until("MatchUIPlayer[1].lblName");
		}
		// The server notices the drop on its own thread, so BrokenDuel is polled every 10 ms until
		// it is set or Driver.TIMEOUT seconds pass; the assertion then fails instead of hanging.
		Stopwatch clock = Stopwatch.StartNew();
		while (Broken(server, device) == null && clock.Elapsed.TotalSeconds < Driver.TIMEOUT)
			System.Threading.Thread.Sleep(10);
		Assert.NotNull(Broken(server, device));
	}

	static object Broken(StandInServer server, string device)
	{
		lock (server.SyncRoot)
		{
			// A visitor's player is found by its device string, a registered one by its account
			// name, as the "carol" test shows.
			return server.FindPlayerByAccount(device).BrokenDuel;
		}
	}

	// The cover's tap on the next start asks about the duel left.
	static void ComeBack(GameSession game)
	{
		game.Until("\"Tap to start\"");
		game.Run("call CoverUI.OnCoverClicked");
		game.Until("PopUI.lblDesc: \"You left a match unfinished. Go back to it?\"");
	}

	static Account Named(StandInServer server, string name)
	{
		// Exact, case-sensitive name match; null when no account has the name, which tests use to
		// show a refused sign-up stored nothing.
		foreach (Account a in server.AllAccounts())
		{
			if (a.Name == name)
				return a;
		}
		return null;
	}

	// 0 offline, 2 in the lobby, 3 in a duel (the server's view of the device's player).
	static int Status(GameSession game)
	{
		lock (game.Server.SyncRoot)
		{
			return game.Stored().Status;
		}
	}

	static Player Stored(StandInServer server, string account)
	{
		lock (server.SyncRoot)
		{
			return server.FindPlayerByAccount(account);
		}
	}

	[Fact]
	public void AnUnknownDeviceRegistersQuicklyAndLogsInOnItsNextStart()
	{
		// Filled in by the first session and compared in the second, showing the second start
		// reused the same player.
		long uid = 0;
		OnOneServer(server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				Assert.Contains("CoverUI.pressBack: button on", game.Until("\"Tap to start\""));
				uid = Stored(server, "device-1").Uid;
			}
		}, server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				game.Until("\"Tap to start\"");
				Assert.Equal(uid, Stored(server, "device-1").Uid);
				// One player in all proves the second start made no new visitor.
				Assert.Single(server.AllPlayers());
			}
		});
	}

	[Fact]
	public void ANewVisitorCreatesThePlayerWithItsNickAndAvatar()
	{
		// The parameterless session has its own server, reached as game.Server.
		using (GameSession game = new GameSession())
		{
			game.Until("\"Tap to start\"");
			game.Run("call CoverUI.OnCoverClicked");
			CreatePlayer(game, "Bob", 3);
			Player p = game.Stored();
			Assert.Equal("Bob", p.Name);
			Assert.Equal(3, p.Avatar);
		}
	}

	[Fact]
	public void AnEmptyOrFilteredNickAndNoAvatarAreRefusedAndARandomNickIsTaken()
	{
		using (GameSession game = new GameSession())
		{
			game.Until("\"Tap to start\"");
			game.Run("call CoverUI.OnCoverClicked");
			game.Until("UserSetInfoUI.inputUsername");
			// An empty name is refused before the avatar is checked; with a name set, the missing
			// avatar is the next refusal.
			game.Run("call UserSetInfoUI.OnBtnOk");
			game.Until("UserSetInfoUI.errorInfo: \"Please enter a valid name.\"");
			game.Run("type UserSetInfoUI.inputUsername Bob");
			game.Run("call UserSetInfoUI.OnBtnOk");
			game.Until("UserSetInfoUI.errorInfo: \"Please choose an avatar.\"");
			game.Run("call UserSetInfoUI.OnSelectId 7");
			// With an avatar chosen, this nick is refused with the same message as an empty one.
			game.Run("type UserSetInfoUI.inputUsername SuperAdmin");
			game.Run("call UserSetInfoUI.OnBtnOk");
			game.Until("UserSetInfoUI.errorInfo: \"Please enter a valid name.\"");
			// None of the refusals reached the stored player: its name is still empty.
			Assert.Equal("", game.Stored().Name);

			game.Run("call UserSetInfoUI.OnBtnRndName");
			// The group captures the text between the quotes of the name field in the "show"
			// output.
			string nick = Regex.Match(game.Run("show"), "UserSetInfoUI.inputUsername: input \"([^\"]+)\"").Groups[1].Value;
			// First and second part from Csv/UNames, sometimes a middle one between them.
			Assert.Matches("^[A-Z][a-z]+ ([a-z]+ )?[A-Z][a-z]+$", nick);
			game.Run("call UserSetInfoUI.OnBtnOk");
			game.Until("Welcome! Play the tutorial?");
			Player p = game.Stored();
			Assert.Equal(nick, p.Name);
			Assert.Equal(7, p.Avatar);
		}
	}

	[Fact]
	public void AReturningPlayerEntersWithItsStoredNameGoldMoneyAndResources()
	{
		OnOneServer(server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				game.EnterMainMenu("Bob");
			}
			// Changing the stored player between sessions, under the lock, forces the second
			// session to show values loaded from the server.
			lock (server.SyncRoot)
			{
				Player p = server.FindPlayerByAccount("device-1");
				p.Gold = 250;
				p.Money = 1234;
				p.Resources = new int[] { 3, 0, 7, 12 };
				p.CardBacks.Clear();
			}
		}, server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				game.Until("\"Tap to start\"");
				game.Run("call CoverUI.OnCoverClicked");
				game.Until("MainMenuUI");
				// Waiting for the edited money value rather than just MainMenuUI ensures the bar
				// holds the stored data before the other labels are checked.
				string screen = game.Until("PlayerInfoBar.lblMoney: \"1234\"");
				Assert.Contains("PlayerInfoBar.lblGold: \"250\"", screen);
				Assert.Contains("SysBarUI", screen);
				// A known device goes from the cover tap straight to the main menu, with no
				// nickname screen.
				Assert.DoesNotContain("CoverUI", screen);
				// The bar's player panel: the name and the resources.
				game.Run("tap PlayerInfoBar.btnInfo");
				screen = game.Until("PlayerInfo.lblPlayerName: \"Bob\"");
				// The reward labels follow the Resources array in order, so {3, 0, 7, 12} appears
				// as labels 0 to 3.
				Assert.Contains("PlayerInfo.lblReward[0]: \"3\"", screen);
				Assert.Contains("PlayerInfo.lblReward[1]: \"0\"", screen);
				Assert.Contains("PlayerInfo.lblReward[2]: \"7\"", screen);
				Assert.Contains("PlayerInfo.lblReward[3]: \"12\"", screen);
				// Owning no card back leaves the rest of the panel, down to the VIP details, filled.
				Assert.Contains("PlayerInfo.vipTicketNum: \"Ticket limit: 10\"", screen);
			}
		});
	}

	[Fact]
	public void APlayerWhoLeftARunningDuelRejoinsIt()
	{
		OnOneServer(server => LeaveARunningDuel(server, "device-1"), server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				ComeBack(game);
				game.Run("tap PopUI.btn1");
				string screen = game.Until("MatchUIMain.btnEndTurn: button on");
				Assert.Contains("MatchUIPlayer[0].lblName: \"Bob\"", screen);
				Assert.DoesNotContain("CoverUI", screen);
				// Rejoining clears the kept duel on the server.
				Assert.Null(Broken(server, "device-1"));
				// In the duel again.
				Assert.Equal(3, Status(game));
			}
		});
	}

	[Fact]
	public void APlayerWhoLeftARunningDuelCanGiveItUp()
	{
		OnOneServer(server => LeaveARunningDuel(server, "device-1"), server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				ComeBack(game);
				game.Run("tap PopUI.btn2");
				string screen = game.Until("MainMenuUI");
				Assert.DoesNotContain("MatchUIMain", screen);
				Assert.Null(Broken(server, "device-1"));
				Player p = Stored(server, "device-1");
				// The duel given up counts as lost.
				Assert.Equal(1, p.Matches);
				Assert.Equal(0, p.Wins);
			}
		});
	}

	[Fact]
	public void AnAccountLogsInWithItsNameAndPasswordFromTheLoginScreen()
	{
		OnOneServer(server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				// The account is made on device-1 and used from device-2, so login does not depend
				// on the device.
				Register(game, "alice", "secret", "secret");
				CreatePlayer(game, "Alice", 2);
				SkipTutorial(game);
			}
		}, server =>
		{
			using (GameSession game = new GameSession(server, "device-2"))
			{
				OpenLoginPanel(game, "OnBtnLogin");
				// The login panel lacks the confirm field that the register panel shows.
				Assert.DoesNotContain("inputConfirm", game.Run("show"));
				game.Run("type LoginPanelUI.inputUsername alice");
				game.Run("type LoginPanelUI.inputPassword secret");
				game.Run("call LoginPanelUI.OnLoginPanelOk");
				game.Until("MainMenuUI");
				game.Run("tap PlayerInfoBar.btnInfo");
				game.Until("PlayerInfo.lblPlayerName: \"Alice\"");
				// Only the user name is kept in PlayerPrefs after login.
				Assert.Equal("alice", PlayerPrefs.GetString("UserName"));
				Assert.False(PlayerPrefs.HasKey("Password"));
			}
		});
	}

	[Fact]
	public void TheLoginScreenRefusesAnEmptyNameAnEmptyPasswordAndAWrongPassword()
	{
		OnOneServer(server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				// Stopping at UserSetInfoUI leaves alice registered but without a created player.
				Register(game, "alice", "secret", "secret");
				game.Until("UserSetInfoUI");
			}
		}, server =>
		{
			using (GameSession game = new GameSession(server, "device-2"))
			{
				OpenLoginPanel(game, "OnBtnLogin");
				game.Run("call LoginPanelUI.OnLoginPanelOk");
				game.Until("LoginPanelUI.errorInfo: \"Please enter a user name.\"");
				game.Run("type LoginPanelUI.inputUsername alice");
				game.Run("call LoginPanelUI.OnLoginPanelOk");
				game.Until("LoginPanelUI.errorInfo: \"Please enter a password.\"");
				// "Secret" differs from the stored "secret" only in case, and is still refused.
				game.Run("type LoginPanelUI.inputPassword Secret");
				game.Run("call LoginPanelUI.OnLoginPanelOk");
				string screen = game.Until("LoginPanelUI.errorInfo: \"Wrong user name or password.\"");
				// A wrong password also empties the name field.
				Assert.Contains("LoginPanelUI.inputUsername: input \"\"", screen);
				Assert.DoesNotContain("MainMenuUI", game.Run("show"));
				// The two devices' visitors and alice's player; the refused login made none.
				Assert.Equal(3, server.AllPlayers().Count);
			}
		});
	}

	[Fact]
	public void AnAccountIsRegisteredWithItsPasswordAndItsPlayerCreated()
	{
		using (GameSession game = new GameSession())
		{
			Register(game, "carol", "pw-1", "pw-1");
			CreatePlayer(game, "Carol", 5);
			Player p = Stored(game.Server, "carol");
			Assert.Equal("Carol", p.Name);
			Assert.Equal(5, p.Avatar);
			// The password is stored as typed.
			Assert.Equal("pw-1", Named(game.Server, "carol").Password);
		}
	}

	[Fact]
	public void RegisteringRefusesAMismatchedConfirmationAndATakenName()
	{
		OnOneServer(server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				Register(game, "dave", "pw-1", "pw-2");
				game.Until("LoginPanelUI.errorInfo: \"The passwords do not match.\"");
				Assert.Null(Named(server, "dave"));
				// Only the confirm field is retyped; name and password stay from the first
				// attempt.
				game.Run("type LoginPanelUI.inputConfirm pw-1");
				game.Run("call LoginPanelUI.OnLoginPanelOk");
				game.Until("UserSetInfoUI");
			}
		}, server =>
		{
			using (GameSession game = new GameSession(server, "device-2"))
			{
				// "Dave" differs from "dave" only in case and is still refused as taken.
				Register(game, "Dave", "other", "other");
				string screen = game.Until("LoginPanelUI.errorInfo: \"Sign-up failed. The name may be taken.\"");
				Assert.Contains("LoginPanelUI.inputConfirm", screen);
				// The refused sign-up leaves the first account's password unchanged.
				Assert.Equal("pw-1", Named(server, "dave").Password);
			}
		});
	}

	[Fact]
	public void GoogleFacebookAndGameCenterSignInsRegisterTheirOwnAccounts()
	{
		// Each button is used on its own device, so each sign-in gets its own visitor and account.
		string[] buttons = { "GoogleLogin", "FaceLogin", "GameCenterLogin" };
		List<string> names = new List<string>();
		OnOneServer(server =>
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				using (GameSession game = new GameSession(server, "device-" + i))
				{
					game.Until("\"Tap to start\"");
					game.Run("call CoverUI.OnBtnSwitch");
					game.Run("call NewGameUI." + buttons[i]);
					CreatePlayer(game, "Third" + i, i + 1);
				}
			}
			lock (server.SyncRoot)
			{
				foreach (Account a in server.AllAccounts())
				{
					// Only accounts with a positive Platform are listed; the part of the name from
					// '@' on is kept, so a name ending in "@google" gives "@google".
					if (a.Platform > 0)
						names.Add(a.Platform + " " + a.Name.Substring(a.Name.IndexOf('@')) + " " + server.FindPlayer(a.Uid).Name);
				}
			}
		});
		// Each string starts with the platform number, so sorting removes any dependence on
		// AllAccounts' order.
		names.Sort();
		Assert.Equal(new string[] { "1 @google Third0", "2 @facebook Third1", "4 @gamecenter Third2" }, names);
	}

	[Fact]
	public void AKnownSignInEntersItsPlayerWithoutRegistering()
	{
		OnOneServer(server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				game.Until("\"Tap to start\"");
				game.Run("call CoverUI.OnBtnSwitch");
				game.Run("call NewGameUI.GoogleLogin");
				CreatePlayer(game, "Gina", 4);
				SkipTutorial(game);
			}
		}, server =>
		{
			using (GameSession game = new GameSession(server, "device-1"))
			{
				game.Until("\"Tap to start\"");
				game.Run("call CoverUI.OnBtnSwitch");
				// The same sign-in on the same device finds its account and goes straight to the
				// main menu, skipping the nickname screen.
				game.Run("call NewGameUI.GoogleLogin");
				game.Until("MainMenuUI");
				game.Run("tap PlayerInfoBar.btnInfo");
				game.Until("PlayerInfo.lblPlayerName: \"Gina\"");
				// The device's visitor and Gina.
				Assert.Equal(2, server.AllPlayers().Count);
			}
		});
	}

	[Fact]
	public void LoggingOutFromTheSystemMenuGoesBackToTheLoginScreen()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			game.Run("tap SysBarUI.goChild2.System");
			game.Until("SystemUI");
			game.Run("call SystemUI.OnBtnLogout");
			game.Until("PopUI.lblDesc: \"Log out?\"");
			game.Run("tap PopUI.btn2");
			Assert.Contains("MainMenuUI", game.Run("show"));
			// Refusing the prompt keeps the player online in the lobby.
			Assert.Equal(2, Status(game));

			game.Run("call SystemUI.OnBtnLogout");
			game.Until("PopUI.lblDesc: \"Log out?\"");
			game.Run("tap PopUI.btn1");
			string screen = game.Until("NewGameUI");
			Assert.DoesNotContain("MainMenuUI", screen);
			Assert.DoesNotContain("PlayerInfoBar", screen);
			Assert.DoesNotContain("SysBarUI", screen);
			// The server sees the closed connection on its own thread.
			Stopwatch clock = Stopwatch.StartNew();
			// Polling with the game's own "wait" keeps the client running while the server catches
			// up.
			while (Status(game) != 0 && clock.Elapsed.TotalSeconds < Driver.TIMEOUT)
				game.Run("wait 0.1");
			Assert.Equal(0, Status(game));
			// After logout the login panel opens again from NewGameUI.
			game.Run("call NewGameUI.OnBtnLogin");
			game.Until("LoginPanelUI.inputPassword");
		}
	}

	[Fact]
	public void ExitingFromTheSystemMenuEndsTheProgram()
	{
		int quits = 0;
		Action quit = () => quits++;
		// The counting handler is removed in finally so it outlives neither this test nor a failed
		// assertion.
		EngineHost.QuitRequested += quit;
		try
		{
			using (GameSession game = new GameSession())
			{
				game.EnterMainMenu("Bob");
				game.Run("tap SysBarUI.goChild2.System");
				game.Until("SystemUI");
				game.Run("call SystemUI.OnBtnExitSystem");
				game.Until("PopUI.lblDesc: \"Exit the game?\"");
				game.Run("tap PopUI.btn2");
				// Refusing the exit prompt requests no quit.
				Assert.Equal(0, quits);
				game.Run("call SystemUI.OnBtnExitSystem");
				game.Until("PopUI.lblDesc: \"Exit the game?\"");
				game.Run("tap PopUI.btn1");
				// Accepting it requests exactly one quit.
				Assert.Equal(1, quits);
			}
		}
		finally
		{
			EngineHost.QuitRequested -= quit;
		}
	}
}
