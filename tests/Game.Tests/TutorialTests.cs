using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Xunit;

// Issue 12: the tutorial (J10: its guide battles and their panels, or skipping it) and the menu hints (J50).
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
	// end-turn page with its button), plays what the mana pays for, attacks the enemy hero with every creature
	// that may, ends the turn; until the result shows. Returns the panels in the order they came.
	static List<string> PlayGuideBattle(GameSession game, bool surrender = false)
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
					// The first target the rules allow: a defending creature before the hero.
					int[] targets = engine.SelectCanTarget(c);
					if (targets.Length == 0)
						continue;
					string target = "MatchUIMain.uiPlayer[1]";
					if (Array.IndexOf(targets, engine.iPlayers[1].matchId) < 0)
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
				List<string> panels = PlayGuideBattle(game);
				if (!lessons.Contains(lesson))
				{
					lessons.Add(lesson);
					seen.Add(panels);
				}
				seen[lessons.IndexOf(lesson)] = panels;
				LeaveResult(game);
				screen = UntilEither(game, "NewGuildUI", "MainMenuUI");
			}
			Assert.Equal(3, lessons.Count);
			Assert.Equal("GuildUIB001", seen[0][0]);
			Assert.Contains("GuildUIB0106", seen[0]);
			Assert.All(seen[1], p => Assert.Equal("GuildUIB002", p));
			Assert.Contains("GuildUIB0312", seen[2]);
			Assert.Equal("GuildUIB003", seen[2][0]);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(2, game.Server.FindPlayer(BaseGameEngine.GetController().playerData.uId).Steps[0] & 0xF);
			}
		}
	}
}
