extern alias server;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using CardRow = server::GameServer.CardRow;
using Seat = server::GameServer.Seat;
using ServerPlayer = server::GameServer.Player;
using StandInServer = server::GameServer.StandInServer;

// A story match with a friend's assist card and its plots, a trial with its free deck, the match itself and its
// end, against the server stand-in's plain opponent (it attacks with its creatures, plays
// the creatures it can pay for and passes) or a second player.
public class MatchPlayTests
{
	// The server's deals and shuffles, the same each run.
	const int SEED = 13;

	// The opening hand is shown large (the mulligan's choice) before it goes to the hand.
	const string OPENING = "shownCardTrans[0]", HAND = "handCardTrans[0]", BOARD = "creatureCardTrans[0]", FOE_BOARD = "creatureCardTrans[1]";

	// Main menu item 1 (a first tap selects, the second opens), the first area of the map, its first open stage.
	static void OpenStage(Driver d)
	{
		d.Run("call MainMenuUI.OnItemClicked 1");
		d.Run("call MainMenuUI.OnItemClicked 1");
		Await(d, "StoryUI");
		d.Run("tap StoryMenuUI[0]");
		Await(d, "StoryListUI.lblItemName: \"The Road North\"");
		d.Run("call StoryListUI.OnBtnEnter");
		Await(d, "MatchPrepareUI");
	}

	// The plot shown over the screen: its lines one at a time, then it closes.
	static void ReadPlot(Driver d, params string[] lines)
	{
		foreach (string line in lines)
		{
			Await(d, "PlotTextUI.mTalkShow: \"" + line + "\"");
			d.Run("call PlotUI.Next");
		}
	}

	// From the loading screen to the player's first turn, keeping the opening hand.
	static string FirstTurn(Driver d)
	{
		Await(d, "in MatchUIMain." + OPENING);
		d.Run("call MatchUIMain.OnBtnRedrawConfirm");
		return OwnTurn(d);
	}

	// Until the end-turn button is on, and the cards have settled.
	static string OwnTurn(Driver d)
	{
		Await(d, "MatchUIMain.btnEndTurn: button on");
		d.Run("wait 2");
		return d.Run("show");
	}

	static string EndTurn(Driver d)
	{
		d.Run("call MatchUIMain.OnBtnEndTurn");
		Await(d, "MatchUIMain.btnEndTurn: button off");
		return OwnTurn(d);
	}

	// The cards shown in a zone of the match screen, by show name, with the card names (empty for a hidden card).
	static List<KeyValuePair<string, string>> Zone(string screen, string zone)
	{
		List<KeyValuePair<string, string>> ret = new List<KeyValuePair<string, string>>();
		foreach (Match m in Regex.Matches(screen, @"(MatchUICard(?:\[\d+\])?): in MatchUIMain\." + Regex.Escape(zone) + @"\n(?:\s+\1\.cardName: ""([^""]*)"")?"))
		{
			ret.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
		}
		return ret;
	}

	static string Where(Driver d, string name)
	{
		foreach (string zone in new string[] { HAND, BOARD })
		{
			foreach (KeyValuePair<string, string> c in Zone(d.Run("show"), zone))
			{
				if (c.Value == name) return zone;
			}
		}
		return null;
	}

	static int Shown(string screen, string label)
	{
		return int.Parse(Regex.Match(screen, Regex.Escape(label) + @": ""(-?\d+)""").Groups[1].Value);
	}

	static int Mana(string screen)
	{
		return Shown(screen, "MatchUIMPAttrib[0].lblValue");
	}

	// The foe's hero's hit points: the first value under its name (its attack shows only with a weapon).
	static int FoeLife(string screen)
	{
		return int.Parse(Regex.Match(screen, @"MatchUIPlayer\[1\]\.lblName: ""[^""]*""\n\s+MatchUIAttrib(?:\[\d+\])?\.lblValue: ""(-?\d+)""").Groups[1].Value);
	}

	static CardRow Row(GameSession g, string name)
	{
		foreach (CardRow r in g.Server.Data.CardById.Values)
		{
			if (r.Name == name) return r;
		}
		throw new Exception("no card " + name);
	}

	static int FoeHp(GameSession g, long uid)
	{
		lock (g.Server.SyncRoot)
		{
			return g.Server.FindPlayer(uid).Duel.Seats[1].Hp;
		}
	}

	static Seat MySeat(GameSession g, long uid)
	{
		lock (g.Server.SyncRoot)
		{
			return g.Server.FindPlayer(uid).Duel.SeatOf(uid);
		}
	}

	static long Uid(GameSession g)
	{
		lock (g.Server.SyncRoot)
		{
			return g.Stored().Uid;
		}
	}

	// Frames until the screen holds the condition; half a second of the game between looks (a match screen is a
	// long one to write out).
	static string UntilShown(Driver d, Func<string, bool> holds, string what)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < 60)
		{
			string screen = d.Run("show");
			if (holds(screen)) return screen;
			d.Run("wait 0.5");
		}
		throw new Exception("never shown: " + what + "\n" + d.Run("show"));
	}

	static string Await(Driver d, string text)
	{
		return UntilShown(d, s => s.Contains(text), text);
	}

	// The first card in the hand the mana pays for that is still to be cast: a creature (again while the board is empty
	// and attacks are to come), an equipment, a spell.
	static KeyValuePair<string, string> Wanted(GameSession g, string screen, List<string> tried, bool creature, bool equipment, bool spell, bool attacked)
	{
		foreach (KeyValuePair<string, string> card in Zone(screen, HAND))
		{
			if (tried.Contains(card.Value)) continue;
			CardRow row = Row(g, card.Value);
			bool wanted = row.BaseType == 0 ? !creature || !attacked && Zone(screen, BOARD).Count == 0 : row.BaseType == 1 ? !equipment : !spell;
			if (wanted && row.Price <= Mana(screen)) return card;
		}
		return new KeyValuePair<string, string>();
	}

	static int InHand(GameSession g, long uid, string name)
	{
		lock (g.Server.SyncRoot)
		{
			return g.Server.FindPlayer(uid).Duel.SeatOf(uid).Hand.FindAll(c => c.Row.Name == name).Count;
		}
	}

	// A few seconds of the game for the server to have applied a move; false when it did not (a refused drop).
	static bool Served(Driver d, Func<bool> applied)
	{
		for (int i = 0; i < 6; i++)
		{
			if (applied()) return true;
			d.Run("wait 0.5");
		}
		return applied();
	}

	// The server applied an attack on the foe's creature of that name: it lost hit points or died.
	static bool Attacked(GameSession g, long uid, string name, int hp)
	{
		lock (g.Server.SyncRoot)
		{
			Seat foe = g.Server.FindPlayer(uid).Duel.Seats[1];
			return foe.Grave.Exists(c => c.Row.Name == name) || foe.Board.Exists(c => c.Row.Name == name && c.Hp < hp);
		}
	}

	[Fact]
	public void TheMatchTakesAMulliganCastsAttacksTheHeroSkillTheGraveyardTheSettingsAndASurrender()
	{
		using (GameSession g = new GameSession())
		{
			g.Server.Seed(SEED);
			g.EnterMainMenu("Jim");
			long uid = Uid(g);
			OpenStage(g);
			g.Run("call MatchPrepareUI.OnBtnStartBattle");
			ReadPlot(g, "Scout: The road north is not safe.", "Hero: Then we go carefully.");

			// The mulligan: the whole opening hand goes back for a new one, once; then the hand is kept.
			Await(g, "in MatchUIMain." + OPENING);
			g.Run("wait 2");
			Assert.Equal(3, Zone(g.Run("show"), OPENING).Count);
			g.Run("call MatchUIMain.OnBtnRedraw");
			UntilShown(g, s => MySeat(g, uid).Redraws == 0 && Zone(s, OPENING).Count == 3, "a new opening hand of three");
			string screen = FirstTurn(g);
			Assert.Equal(4, Zone(screen, HAND).Count);
			Assert.Equal(1, Mana(screen));

			bool creature = false, equipment = false, spell = false, skill = false, hitCreature = false, hitHero = false;
			List<string> awake = new List<string>();
			for (int turn = 0; turn < 12 && !(creature && equipment && spell && skill && hitCreature && hitHero); turn++)
			{
				// The creatures on the board since the last turn attack: the foe's hero (while no creature of its defends
				// it: one that kept its attack through its turn), else a creature of its (until the hero is open).
				foreach (KeyValuePair<string, string> mine in Zone(screen, BOARD))
				{
					if (!awake.Contains(mine.Value)) continue;
					List<KeyValuePair<string, string>> foes = Zone(screen, FOE_BOARD);
					if (!hitHero)
					{
						int life = FoeLife(screen);
						g.Run("drag " + mine.Key + " MatchUIPlayer[1]");
						g.Run("wait 3");
						screen = g.Run("show");
						if (FoeLife(screen) < life)
						{
							hitHero = true;
							Assert.Equal(FoeLife(screen), FoeHp(g, uid));
							continue;
						}
					}
					if ((!hitCreature || !hitHero) && foes.Count > 0)
					{
						string foe = foes[0].Value;
						int foeHp = Row(g, foe).Hp;
						g.Run("drag " + mine.Key + " " + foes[0].Key);
						// The foe's creature took the blow (or died of it).
						if (!Served(g, () => Attacked(g, uid, foe, foeHp))) continue;
						hitCreature = true;
						g.Run("wait 2");
						screen = g.Run("show");
					}
				}
				// Then a creature, an equipment and a spell, each once, as the mana pays for them.
				List<string> tried = new List<string>();
				for (KeyValuePair<string, string> card = Wanted(g, screen, tried, creature, equipment, spell, hitCreature && hitHero); card.Key != null; card = Wanted(g, screen = g.Run("show"), tried, creature, equipment, spell, hitCreature && hitHero))
				{
					CardRow row = Row(g, card.Value);
					tried.Add(card.Value);
					// A spell goes where it may: at the foe's hero or creature (damage), the own hero (healing), the board.
					List<string> targets = new List<string>();
					if (row.BaseType == 2)
					{
						targets.Add("MatchUIPlayer[1]");
						foreach (KeyValuePair<string, string> foe in Zone(screen, FOE_BOARD)) targets.Add(foe.Key);
						targets.Add("MatchUIPlayer[0]");
					}
					targets.Add("MatchUIMain.uiMainSelect");
					int held = InHand(g, uid, card.Value), life = FoeLife(screen);
					string hit = null;
					foreach (string target in targets)
					{
						g.Run("drag " + card.Key + " " + target);
						if (Served(g, () => InHand(g, uid, card.Value) < held))
						{
							hit = target;
							break;
						}
					}
					if (hit == null) continue;
					// The mana shown is what the server left.
					UntilShown(g, s => Mana(s) == MySeat(g, uid).Mana, "the mana paid for " + card.Value);
					// The creature stands on the board, the equipment is worn, the spell went to the grave.
					lock (g.Server.SyncRoot)
					{
						Seat me = g.Server.FindPlayer(uid).Duel.SeatOf(uid);
						if (row.BaseType == 0) Assert.Contains(me.Board, c => c.Row.Name == card.Value);
						else if (row.BaseType == 1) Assert.True(me.Weapon != null && me.Weapon.Row.Name == card.Value || me.Armor != null && me.Armor.Row.Name == card.Value);
						else Assert.Contains(me.Grave, c => c.Row.Name == card.Value);
					}
					if (row.BaseType == 0) UntilShown(g, s => Where(g, card.Value) == BOARD, card.Value + " on the board");
					if (row.BaseType == 0) creature = true;
					else if (row.BaseType == 1) equipment = true;
					else if (hit == "MatchUIPlayer[1]")
					{
						// The spell's damage on the foe's hero shows in its life.
						UntilShown(g, s => FoeLife(s) == life - row.Attack && FoeLife(s) == FoeHp(g, uid), card.Value + " on the foe's hero");
						spell = true;
					}
					g.Run("wait 2");
				}
				// The hero skill (Strike, 2 mana, 1 damage) at the foe's hero.
				if (!skill && Mana(screen) >= 2)
				{
					int mana = Mana(screen), life = FoeLife(screen);
					g.Run("drag MatchUIPSkill[0] MatchUIPlayer[1]");
					Assert.True(Served(g, () => MySeat(g, uid).SkillCooldown == 1), "the hero skill used");
					screen = UntilShown(g, s => Mana(s) == mana - 2 && Mana(s) == MySeat(g, uid).Mana && FoeLife(s) == life - 1 && FoeLife(s) == FoeHp(g, uid), "the mana paid for the hero skill and its strike");
					skill = true;
				}
				awake.Clear();
				foreach (KeyValuePair<string, string> mine in Zone(screen, BOARD)) awake.Add(mine.Value);
				screen = EndTurn(g);
			}
			Assert.True(creature && equipment && spell && skill && hitCreature && hitHero, "creature " + creature + " equipment " + equipment + " spell " + spell + " skill " + skill + " hit creature " + hitCreature + " hit hero " + hitHero);

			// The graveyard: the spell is counted under its player; it opens again after closing.
			g.Run("call MatchUIMain.OnGravyardBtn");
			Assert.NotEqual("0", Regex.Match(Await(g, "MatchUIGravyard.lblGSkills[0]"), @"MatchUIGravyard\.lblGSkills\[0\]: ""(\d+)""").Groups[1].Value);
			g.Run("call MatchUIMain.OnExitGraveUI");
			Assert.DoesNotContain("MatchUIGravyard", g.Run("show"));
			g.Run("call MatchUIMain.OnGravyardBtn");
			Await(g, "MatchUIGravyard.lblGSkills[0]");
			g.Run("call MatchUIMain.OnExitGraveUI");

			// The settings: the toggles show the stored choices; the sound goes off and stays off.
			g.Run("call MatchUIMain.OnBtnSystem");
			g.Run("call MatchUIMain.OnBtnSystemSetting");
			Await(g, "MatchUIMain.tglSound: toggle on");
			g.Run("tap MatchUIMain.tglSound");
			g.Run("call MatchUIMain.OnTglSound");
			Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
			g.Run("call MatchUIMain.OnBtnSystemBack");
			g.Run("call MatchUIMain.OnBtnSystemSetting");
			Await(g, "MatchUIMain.tglSound: toggle off");
			g.Run("call MatchUIMain.OnBtnSystemBack");

			// The surrender ends the match as a loss.
			g.Run("call MatchUIMain.OnBtnSurrender");
			Await(g, "MatchResultUI.lblMoney: \"X5\"");
			lock (g.Server.SyncRoot)
			{
				ServerPlayer p = g.Server.FindPlayer(uid);
				Assert.Null(p.Duel);
				Assert.Equal(1, p.Matches);
				Assert.Equal(0, p.Wins);
			}
		}
	}

	// The result screen's continue, once its tally has played (a tap before that does nothing), until the text shows.
	static string Continue(Driver d, string text)
	{
		return UntilShown(d, s =>
		{
			if (s.Contains(text)) return true;
			d.Run("call MatchResultUI.OnClick");
			return false;
		}, text);
	}

	static bool Over(GameSession g, long uid)
	{
		lock (g.Server.SyncRoot)
		{
			return g.Server.FindPlayer(uid).Duel == null;
		}
	}

	// Until the player's creatures have been on the board a turn and hit the foe's hero: a win against a foe of one hit
	// point. Each turn the first creature the mana pays for is cast.
	static string WinByAttack(GameSession g, long uid)
	{
		string screen = FirstTurn(g);
		for (int turn = 0; turn < 10; turn++)
		{
			// Each creature hits the foe's hero, or, while the foe's creatures defend it, one of them.
			foreach (KeyValuePair<string, string> mine in Zone(screen, BOARD))
			{
				g.Run("drag " + mine.Key + " MatchUIPlayer[1]");
				if (Served(g, () => Over(g, uid))) return Await(g, "MatchResultUI");
				List<KeyValuePair<string, string>> foes = Zone(g.Run("show"), FOE_BOARD);
				if (foes.Count > 0)
				{
					g.Run("drag " + mine.Key + " " + foes[0].Key);
					g.Run("wait 3");
				}
			}
			foreach (KeyValuePair<string, string> card in Zone(screen, HAND))
			{
				CardRow row = Row(g, card.Value);
				if (row.BaseType == 0 && row.Price <= Mana(screen))
				{
					int held = InHand(g, uid, card.Value);
					g.Run("drag " + card.Key + " MatchUIMain.uiMainSelect");
					Assert.True(Served(g, () => InHand(g, uid, card.Value) < held), card.Value + " cast");
					break;
				}
			}
			screen = EndTurn(g);
		}
		throw new Exception("no win in ten turns\n" + g.Run("show"));
	}

	[Fact]
	public void AStoryStageWithAFriendsAssistCardShowsItsPlotsAndAWinOpensTheNextStage()
	{
		using (GameSession first = new GameSession())
		{
			StandInServer srv = first.Server;
			srv.Seed(SEED);
			srv.PlainLife = 1;
			// Ann lends Swift Scout to her friends; Jim is her friend and starts the game again.
			first.EnterMainMenu("Ann");
			long ann = Uid(first);
			GameSession jim = new GameSession(srv, "jim-" + Guid.NewGuid().ToString("N"));
			jim.EnterMainMenu("Jim");
			long uid = Uid(jim);
			lock (srv.SyncRoot)
			{
				srv.FindPlayer(ann).FriendCard = 105;
				srv.FindPlayer(ann).Friends.Add(uid);
				srv.FindPlayer(uid).Friends.Add(ann);
			}
			GameSession g = new GameSession(srv, EngineHost.DeviceId, jim.DataPath);
			Await(g, "Tap to start");
			g.Run("call CoverUI.OnCoverClicked");
			Await(g, "MainMenuUI");

			// The stage list: the first stage open, the next not yet.
			OpenStage(g);
			Assert.DoesNotContain("Wolf Tracks", g.Run("show"));
			g.Run("call MatchPrepareUI.OnBtnStartBattle");
			// The first press opens the friends' assist cards: Ann's Swift Scout, taken with a tap.
			Await(g, "PrepareFriendCardUI.lblFriendName: \"Ann\"");
			Assert.Contains("PrepareFriendCardUI.lblCardName: \"Swift Scout\"", g.Run("show"));
			g.Run("tap PrepareFriendCardUI");
			g.Run("call MatchPrepareUI.OnBtnStartBattle");
			ReadPlot(g, "Scout: The road north is not safe.", "Hero: Then we go carefully.");
			// The borrowed card: used for today, a point for its owner.
			Assert.True(Served(g, () => { lock (srv.SyncRoot) { return srv.FindPlayer(uid).FriendCardsUsedToday.Contains(ann); } }), "the assist card used");
			lock (srv.SyncRoot)
			{
				Assert.Equal(1, srv.FindPlayer(ann).FriendCardPoint);
			}

			// A win: the stage's first-clear rewards, then the plot after it, then the list with the next stage open.
			WinByAttack(g, uid);
			string result = Await(g, "MatchResultUI.lblMoney: \"X120\"");
			Assert.Contains("MatchResultUI.lblResourse[0]: \"X5\"", result);
			Continue(g, "PlotTextUI");
			ReadPlot(g, "Scout: The bandits are gone. The road is open.", "Hero: Then we follow the wolf tracks.");
			Await(g, "StoryItemUI[1].nameStory: \"Wolf Tracks\"");
			lock (srv.SyncRoot)
			{
				Assert.Contains(1001, srv.FindPlayer(uid).StoryRecord);
				// Storyteller asks for stage 1003: this win is not it.
				Assert.Equal(0, srv.FindPlayer(uid).FindProgress(srv.FindPlayer(uid).Events, 11).Value);
			}
			// The money shown is what the server stored (the win's 20, the stage's 100, what goals the win met gave).
			long money;
			lock (srv.SyncRoot)
			{
				money = srv.FindPlayer(uid).Money;
			}
			Assert.True(money >= 1120);
			Await(g, "PlayerInfoBar.lblMoney: \"" + money + "\"");
		}
	}

	// Main menu item 0 (the bar fight) and its start.
	static void BarFight(Driver d)
	{
		d.Run("call MainMenuUI.OnItemClicked 0");
		d.Run("call MainMenuUI.OnItemClicked 0");
		d.Until("MatchPrepareUI.btnBattle: button on");
		d.Run("call MatchPrepareUI.OnBtnStartBattle");
	}

	[Fact]
	public void AFinishedMatchShowsItsRewardsTakesTheOpponentAsAFriendAndGoesOnToTheNextBattleOrTheSocialScreen()
	{
		using (GameSession g = new GameSession())
		{
			// A bar fight between two players: the seat waits for the second one rather than a plain opponent.
			g.Server.MatchWaitSeconds = 60;
			g.EnterMainMenu("Jim");
			long uid = Uid(g);
			using (RemotePlayer ann = new RemotePlayer(g.Url))
			{
				ann.EnterMainMenu("Ann");
				long annUid = 0;
				lock (g.Server.SyncRoot)
				{
					annUid = g.Server.AllPlayers().Find(p => p.Name == "Ann").Uid;
				}
				BarFight(g);
				BarFight(ann);
				Await(g, "MatchUIPlayer[1].lblName: \"Ann\"");
				ann.Until("MatchUIPlayer[1].lblName: \"Jim\"");
				ann.Run("call MatchUIMain.OnBtnSurrender");

				// Jim's win and Ann's loss: their rewards and the opponent's name. Back in the lobby, Jim asks Ann to be
				// friends, then goes on to the next battle's preparation.
				string result = Await(g, "MatchResultUI.lblOppName: \"Ann\"");
				Assert.Contains("MatchResultUI.lblMoney: \"X20\"", result);
				Assert.Contains("MatchResultUI.lblOppName: \"Jim\"", ann.Until("MatchResultUI.lblMoney: \"X5\""));
				g.Run("call MatchResultUI.AddFriLastFighter");
				Assert.True(Served(g, () => { lock (g.Server.SyncRoot) { return g.Server.FindPlayer(annUid).Applies.Exists(a => a.From == uid); } }), "the friend request stored");
				Continue(g, "MatchPrepareUI.btnBattle: button on");
				lock (g.Server.SyncRoot)
				{
					Assert.Equal(1, g.Server.FindPlayer(uid).Wins);
				}

				// Ann goes to the social screen: Jim among her recent opponents, his request waiting.
				ann.Run("call MatchResultUI.EnterFriend");
				ann.Until("FriendUI.tglType[1]: toggle on");
				ann.Run("call FriendUI.OnToggleChanged");
				ann.Until("RecentItemUI[2].Name: \"Jim\"");
				ann.Until("FriendUI.tglInfo[2]: \"1\"");
			}
		}
	}

	[Fact]
	public void ATrialIsFoughtWithItsFreeDeckAndAWinMovesItToTheNextChampion()
	{
		using (GameSession g = new GameSession())
		{
			g.Server.Seed(SEED);
			g.Server.PlainLife = 1;
			g.EnterMainMenu("Jim");
			long uid = Uid(g);

			// The bottom bar's trials: the Titan's three champions; the empty slot beside it can't be entered.
			g.Run("tap SysBarUI.goChild1.PVE");
			Await(g, "StorySpecialItemUI[0].title: \"Trial of the Titan\"");
			Assert.Contains("StorySpecialItemUI[0].count: \"3\"", g.Run("show"));
			g.Run("call StorySpecialUI.OnSelected StorySpecialItemUI[1]");
			Await(g, "StorySpecialUI.btnEnter: button off");
			g.Run("call StorySpecialUI.OnSelected StorySpecialItemUI[0]");
			Await(g, "StorySpecialUI.btnEnter: button on");

			// The free deck's preparation: the deck and its hero skill, then the fight with that deck.
			g.Run("call StorySpecialUI.OnBtnEnter");
			Await(g, "MatchPrepareFreeUI.selName: \"Starter\"");
			g.Run("call MatchPrepareFreeUI.OnBtnStartBattle");
			Await(g, "in MatchUIMain." + OPENING);
			lock (g.Server.SyncRoot)
			{
				server::GameServer.Duel duel = g.Server.FindPlayer(uid).Duel;
				Assert.Equal(5101, duel.Story);
				Assert.Equal(40, duel.SeatOf(uid).DeckCards.Count + duel.SeatOf(uid).Hand.Count);
			}
			WinByAttack(g, uid);

			// The win's rewards, then back to the trials with the next champion to beat.
			Await(g, "MatchResultUI.lblMoney: \"X70\"");
			Continue(g, "StorySpecialItemUI[0].count: \"2\"");
			lock (g.Server.SyncRoot)
			{
				Assert.Equal(1, g.Server.FindPlayer(uid).SpecialProgress[5001]);
			}
		}
	}

	[Fact]
	public void ACardTheManaDoesNotPayForStaysInTheHandAndTheManaIsKept()
	{
		using (GameSession g = new GameSession())
		{
			g.Server.Seed(SEED);
			g.EnterMainMenu("Jim");
			long uid = Uid(g);
			OpenStage(g);
			g.Run("call MatchPrepareUI.OnBtnStartBattle");
			ReadPlot(g, "Scout: The road north is not safe.", "Hero: Then we go carefully.");
			string screen = FirstTurn(g);
			Assert.Equal(1, Mana(screen));
			KeyValuePair<string, string> dear = Zone(screen, HAND).Find(c => Row(g, c.Value).Price > 1);
			Assert.NotNull(dear.Key);

			// Dropped on the board, the card goes back to the hand: nothing is cast, nothing paid.
			int held = InHand(g, uid, dear.Value);
			g.Run("drag " + dear.Key + " MatchUIMain.uiMainSelect");
			Assert.False(Served(g, () => InHand(g, uid, dear.Value) < held), dear.Value + " cast");
			screen = g.Run("show");
			Assert.Equal(HAND, Where(g, dear.Value));
			Assert.Equal(1, Mana(screen));
			Assert.Equal(1, MySeat(g, uid).Mana);
		}
	}
}
