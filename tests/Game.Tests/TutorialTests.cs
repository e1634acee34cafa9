using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tutorial (its guide battles and their panels, or skipping it) and the menu hints.
public class TutorialTests
{
	// From the program's start: a new visitor names the player and answers the tutorial prompt.
	static void NewPlayer(GameSession game, string nick)
	{
		game.Until("Tap to start");
		game.Run("call CoverUI.OnCoverClicked");
		game.Until("UserSetInfoUI");
		game.Run("type UserSetInfoUI.inputUsername " + nick);
		game.Run("call UserSetInfoUI.OnSelectId 1");
		game.Run("call UserSetInfoUI.OnBtnOk");
		game.Until("PopUI");
	}

	static BaseMatchEngine Engine()
	{
		return (BaseMatchEngine)typeof(NetGameEngine).GetField("iMatchEngine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(BaseGameEngine.GetController());
	}

	// The board waits under a guide panel until the panel releases it (the action manager's teach state).
	static bool BoardHeld(BaseMatchEngine engine)
	{
		int pause = (int)typeof(ActionManager).GetField("iPauseState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine.iActionManager);
		return (pause & 1) != 0;
	}

	static GuildUI Panel()
	{
		Transform layer = BaseGameEngine.GetController().teachLayer;
		for (int i = 0; i < layer.childCount; i++)
		{
			GuildUI ui = layer.GetChild(i).GetComponent<GuildUI>();
			if (ui != null && ui.gameObject.activeInHierarchy) return ui;
		}
		return null;
	}

	// The typed name of the k-th card object under a zone anchor of the match screen (row 0: the player's).
	static string CardIn(MatchUIMain main, string zone, Transform anchor, MatchUICard card)
	{
		int k = 0;
		for (int i = 0; i < anchor.childCount; i++)
		{
			Transform c = anchor.GetChild(i);
			if (c == card.transform) return "MatchUIMain." + zone + ".cardPrefab(Clone)[" + k + "]";
			if (c.name == "cardPrefab(Clone)") k++;
		}
		return null;
	}

	// Plays the open guide battle as a person does: taps a panel through while it holds the board (its
	// end-turn page with its button), plays the creatures the mana pays for, attacks with every creature that may
	// (the enemy's creatures while the lesson's panels still come, as they teach, then its hero), ends the turn;
	// until the result shows. Returns the panels in the order they came.
	static List<string> PlayGuideBattle(GameSession game, int lesson, bool surrender = false)
	{
		List<string> panels = new List<string>();
		GuildUI last = null;
		Stopwatch clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < 90)
		{
			if (BaseGameEngine.GetController().iCurrentUI == BaseGameEngine.UI_SET.UI_MATCHRESULT)
				return panels;
			BaseMatchEngine engine = Engine();
			MatchUIMain main = engine == null ? null : engine.iUIMatch;
			GuildUI panel = Panel();
			if (panel != null && panel != last)
			{
				panels.Add(panel.GetType().Name);
				last = panel;
				// Lesson 2's first panel turns to its second page: the hand card it copied.
				if (panel is GuildUIB002 && ((NetMatchTEngine)engine).iStep == 0)
				{
					game.Run("tap GuildUIB002");
					Assert.Contains("GuildUIB002.stepUI[1].cardPrefab(Clone)(Clone).cardName", game.Run("show"));
				}
			}
			if (main == null || !main.gameObject.activeInHierarchy)
			{
				game.Run("wait 0.2");
				continue;
			}
			if (surrender)
			{
				game.Run("call MatchUIMain.OnBtnSurrender");
				surrender = false;
				continue;
			}
			if (panel != null && BoardHeld(engine))
			{
				NetMatchTEngine te = (NetMatchTEngine)engine;
				if (panel is GuildUIB001 && te.iStep == 3)
					game.Run("call GuildUIB001.OnClick1");
				else
					game.Run("tap " + panel.GetType().Name);
				game.Run("wait 0.2");
				continue;
			}
			if (BaseMatchEngine.iMatchState == BaseMatchEngine.MATCH_STATE_TURNACT && engine.iCurrentPlayer == engine.iPlayerId
				&& engine.iCastState == 0 && main.btnEndTurn.isEnabled)
			{
				string move = null;
				foreach (MatchCard c in engine.iPlayers[0].playerHands)
				{
					MatchUICard ui = main.GetUICard(c.matchId);
					if (ui.GetCommandState() == COMMAND.CHECK.Card && c.cBase.baseType == 0 && ui.transform.parent == main.handCardTrans[0])
					{
						move = "drag " + CardIn(main, "handCardTrans[0]", main.handCardTrans[0], ui) + " MatchUIMain.uiMainSelect";
						break;
					}
				}
				foreach (MatchCard c in engine.iPlayers[0].playerCreaters)
				{
					MatchUICard ui = main.GetUICard(c.matchId);
					if (move != null || ui.GetCommandState() != COMMAND.CHECK.Card || ui.transform.parent != main.creatureCardTrans[0])
						continue;
					int[] targets = engine.SelectCanTarget(c);
					if (targets.Length == 0 || (panels.Count < lesson && targets[0] > 5000))
						continue;
					string target = "MatchUIMain.uiPlayer[1]";
					if (panels.Count < lesson || Array.IndexOf(targets, engine.iPlayers[1].matchId) < 0)
					{
						MatchUICard t = main.GetUICard(targets[0]);
						if (t.transform.parent != main.creatureCardTrans[1])
							continue;
						target = CardIn(main, "creatureCardTrans[1]", main.creatureCardTrans[1], t);
					}
					move = "drag " + CardIn(main, "creatureCardTrans[0]", main.creatureCardTrans[0], ui) + " " + target;
				}
				game.Run(move ?? "call MatchUIMain.OnBtnEndTurn");
			}
			game.Run("wait 0.3");
		}
		throw new Exception("the guide battle did not end\n" + game.Run("show"));
	}

	// The result screen takes a tap once its intro has played.
	static void LeaveResult(GameSession game)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (game.Run("show").Contains("MatchResultUI"))
		{
			if (clock.Elapsed.TotalSeconds > Driver.TIMEOUT)
				throw new Exception("the result screen stays\n" + game.Run("show"));
			game.Run("tap MatchResultUI");
			game.Run("wait 0.5");
		}
	}

	// Runs frames until one of the texts shows; returns that screen.
	static string UntilEither(GameSession game, string a, string b)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < Driver.TIMEOUT)
		{
			string screen = game.Run("show");
			if (screen.Contains(a) || screen.Contains(b))
				return screen;
			game.Run("wait 0.1");
		}
		throw new Exception("never shown: " + a + " or " + b + "\n" + game.Run("show"));
	}

	// The steps of lGid002..lGid004, a panel each.
	static readonly int[] LESSONS = { 11, 11, 17 };

	[Fact]
	public void TheTutorialsGuideBattlesArePlayedThroughTheirPanelsToTheMainMenu()
	{
		using (GameSession game = new GameSession())
		{
			NewPlayer(game, "Tutti");
			game.Run("tap PopUI.btn1");
			// Each guide battle (its lesson on the guide screen) and the panels it opened; a lost one comes again.
			List<string> lessons = new List<string>();
			List<List<string>> seen = new List<List<string>>();
			string screen = game.Until("NewGuildUI");
			for (int tries = 0; !screen.Contains("MainMenuUI"); tries++)
			{
				Assert.True(tries < 8, "the tutorial never ends");
				string lesson = screen.Substring(screen.IndexOf("NewGuildUI.lblTitle"));
				lesson = lesson.Substring(0, lesson.IndexOf('\n'));
				game.Run("call NewGuildUI.OnBtnStart");
				game.Until("MatchUIMain");
				int at = lessons.Contains(lesson) ? lessons.IndexOf(lesson) : lessons.Count;
				List<string> panels = PlayGuideBattle(game, LESSONS[Math.Min(at, 2)]);
				if (!lessons.Contains(lesson))
				{
					lessons.Add(lesson);
					seen.Add(panels);
				}
				seen[lessons.IndexOf(lesson)] = panels;
				LeaveResult(game);
				screen = UntilEither(game, "NewGuildUI", "MainMenuUI");
			}
			Assert.Equal(new string[] { "\"Lesson 1: The Basics\"", "\"Lesson 2: Your Hand\"", "\"Lesson 3: Hero Skills\"" },
				lessons.ConvertAll(l => l.Substring(l.IndexOf('"'))).ToArray());
			Assert.Equal(LESSONS[0], seen[0].Count);
			Assert.All(seen[0].GetRange(0, 5), p => Assert.Equal("GuildUIB001", p));
			Assert.Equal("GuildUIB0106", seen[0][5]);
			Assert.All(seen[0].GetRange(6, 5), p => Assert.Equal("GuildUIB001", p));
			Assert.Equal(LESSONS[1], seen[1].Count);
			Assert.All(seen[1], p => Assert.Equal("GuildUIB002", p));
			Assert.Equal(LESSONS[2], seen[2].Count);
			Assert.Equal("GuildUIB0312", seen[2][15]);
			Assert.Equal("GuildUIB003", seen[2][16]);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(2, game.Server.FindPlayer(BaseGameEngine.GetController().playerData.uId).Steps[0] & 0xF);
			}
		}
	}

	static int[] StoredSteps(GameSession game)
	{
		lock (game.Server.SyncRoot)
		{
			return (int[])game.Stored().Steps.Clone();
		}
	}

	// The guide steps the server stores once the last CS_SAVESTEP (no answer) has arrived.
	static int[] StoredSteps(GameSession game, int[] expected)
	{
		Stopwatch clock = Stopwatch.StartNew();
		int[] steps = StoredSteps(game);
		while (clock.Elapsed.TotalSeconds < 5 && !((IStructuralEquatable)steps).Equals(expected, EqualityComparer<int>.Default))
		{
			game.Run("wait 0.1");
			steps = StoredSteps(game);
		}
		return steps;
	}

	[Fact]
	public void TheTutorialIsSkippedFromThePromptOrFromTheGuideScreen()
	{
		using (GameSession game = new GameSession())
		{
			NewPlayer(game, "Skipper");
			game.Run("tap PopUI.btn2");
			game.Until("MainMenuUI");
			Assert.Equal(2, StoredSteps(game)[0] & 0xF);
		}
		using (GameSession game = new GameSession())
		{
			NewPlayer(game, "Later");
			game.Run("tap PopUI.btn1");
			game.Until("NewGuildUI.lblTitle");
			game.Run("call NewGuildUI.OnSkipGuild");
			string screen = game.Until("MainMenuUI");
			Assert.DoesNotContain("NewGuildUI", screen);
			Assert.Equal(new int[] { 2, 0, 0, 0 }, StoredSteps(game, new int[] { 2, 0, 0, 0 }));
		}
	}

	[Fact]
	public void ALostGuideBattleIsPlayedAgain()
	{
		using (GameSession game = new GameSession())
		{
			NewPlayer(game, "Loser");
			game.Run("tap PopUI.btn1");
			string guide = game.Until("NewGuildUI.lblTitle");
			game.Run("call NewGuildUI.OnBtnStart");
			game.Until("GuildUIB001");
			PlayGuideBattle(game, LESSONS[0], true);
			LeaveResult(game);
			string again = game.Until("NewGuildUI.lblTitle");
			Assert.Equal(Line(guide, "NewGuildUI.lblTitle"), Line(again, "NewGuildUI.lblTitle"));
			// Only a won guide battle moves the tutorial on.
			Assert.Equal(0, StoredSteps(game)[1]);
			Assert.Equal(1, StoredSteps(game)[0] & 0xF);
		}
	}

	static string Line(string screen, string name)
	{
		string line = screen.Substring(screen.IndexOf(name));
		return line.Substring(0, line.IndexOf('\n'));
	}

	// Each screen's hint on its first visit after the tutorial; tapping through it is saved.
	[Fact]
	public void EachScreensHintShowsOnItsFirstVisitOnlyAndNotAfterLoggingInAgain()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Hinty");
			game.Until("GuildUI (TMain001)");
			// The back key leaves a hint alone.
			game.Run("key Escape");
			game.Run("wait 0.5");
			string screen = game.Run("show");
			Assert.Contains("GuildUI (TMain001)", screen);
			Assert.DoesNotContain("PopUI", screen);
			game.Run("call GuildUI.OnClickStep");
			Assert.DoesNotContain("GuildUI", game.Run("show"));
			game.Run("call MainMenuUI.OnItemClicked 3");
			game.Run("call MainMenuUI.OnItemClicked 3");
			game.Until("GuildUI (T05001)");
			game.Run("call GuildUI.OnClickStep");
			game.Run("call SysBarUI.OnMarket");
			game.Until("GuildUI (T12001)");
			game.Run("call GuildUI.OnClickStep");
			game.Run("call SysBarUI.OnTownHall");
			game.Until("GuildUI (T08001)");
			game.Run("call GuildUI.OnClickStep");
			Assert.DoesNotContain("GuildUI", game.Run("show"));
			// GetGuideStep's nibbles: main menu (0) bit 0, decks (5) bit 0, shop (12) one step, town hall (18) bit 0.
			int[] saved = { 2, 1 | (1 << 20), 1 << 16, 1 << 8 };
			Assert.Equal(saved, StoredSteps(game, saved));

			GameSession again = new GameSession(game.Server, EngineHost.DeviceId, game.DataPath);
			again.Until("Tap to start");
			again.Run("call CoverUI.OnCoverClicked");
			again.Until("MainMenuUI");
			again.Run("wait 1");
			Assert.DoesNotContain("GuildUI", again.Run("show"));
			again.Run("call MainMenuUI.OnItemClicked 3");
			again.Run("call MainMenuUI.OnItemClicked 3");
			again.Until("DecksUI");
			again.Run("call SysBarUI.OnMarket");
			again.Until("ShopUI");
			again.Run("call SysBarUI.OnTownHall");
			screen = again.Until("TownHallUI");
			Assert.DoesNotContain("GuildUI", screen);
		}
	}
}
