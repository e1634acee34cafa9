extern alias server;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using StoredPlayer = server::GameServer.Player;
using StoredDeck = server::GameServer.PlayerDeck;

/// <summary>
/// The card collection and decks (main menu item 3). A new visitor plays the Knight:
/// the server deals a 40-card starter deck holding every card the collection has.
/// </summary>
public class DeckTests
{
	const int ORDER_SQUIRE = 125, ORDER_CLERIC = 126, KNIGHT_CAPTAIN = 129, KING_ALDRIC = 132, ARCANE_STUDENT = 133;

	/// <summary>From the start to the decks screen; setup changes the new visitor's stored data before the client reads it.</summary>
	static string OpenDecks(GameSession game, string nick, Action<StoredPlayer> setup = null)
	{
		game.Until("Tap to start");
		if (setup != null)
		{
			lock (game.Server.SyncRoot)
			{
				setup(game.Stored());
			}
		}
		game.EnterMainMenu(nick);
		game.Run("call MainMenuUI.OnItemClicked 3");
		game.Run("call MainMenuUI.OnItemClicked 3");
		return game.Until("DecksUI.cardsScroLabel");
	}

	/// <summary>The name of the n-th shown object of class cls whose field label reads text, e.g. GameUICard[3].</summary>
	static string Named(string screen, string cls, string label, string text, int n = 0)
	{
		MatchCollection found = Regex.Matches(screen, "(" + cls + "(\\[\\d+\\])?)\\." + label + ": \"" + Regex.Escape(text) + "\"");
		Assert.True(found.Count > n, cls + " " + text + " not shown:\n" + screen);
		return found[n].Groups[1].Value;
	}

	static string Card(string screen, string name)
	{
		return Named(screen, "GameUICard", "cardName", name);
	}

	/// <summary>The card names on the collection's pages (and an open detail card).</summary>
	static List<string> Names(string screen)
	{
		List<string> ret = new List<string>();
		foreach (Match m in Regex.Matches(screen, "GameUICard\\[\\d+\\]\\.cardName: \"([^\"]*)\""))
		{
			ret.Add(m.Groups[1].Value);
		}
		return ret;
	}

	/// <summary>Runs frames while the screen shown keeps what shown checks; returns the next screen.</summary>
	static string While(GameSession game, Func<string, bool> shown)
	{
		DateTime until = DateTime.Now.AddSeconds(Driver.TIMEOUT);
		string screen = game.Run("show");
		while (shown(screen))
		{
			Assert.True(DateTime.Now < until, "still shown:\n" + screen);
			game.Run("wait 0.1");
			screen = game.Run("show");
		}
		return screen;
	}

	/// <summary>Runs frames until the server stand-in has stored what done checks (a save the client sends unanswered).</summary>
	static void Stores(GameSession game, Func<StoredPlayer, bool> done)
	{
		DateTime until = DateTime.Now.AddSeconds(Driver.TIMEOUT);
		while (true)
		{
			lock (game.Server.SyncRoot)
			{
				if (done(game.Stored()))
				{
					return;
				}
			}
			Assert.True(DateTime.Now < until, "never stored");
			game.Run("wait 0.1");
		}
	}

	static void NoPop(string screen)
	{
		Assert.False(screen.Contains("PopUI"), "a pop is open:\n" + screen);
	}

	/// <summary>The editor's cost chart: one bar per cost.</summary>
	static float[] Bars()
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectOfType<DecksUIDecks>().probarCardsCount, b => b.value);
	}

	static int Copies(StoredDeck deck, int card)
	{
		return deck.Cards.FindAll(c => c == card).Count;
	}

	// A starter deck holding two Knight Captains instead of King Aldric, who is not owned.
	static void TwoCaptainsNoKing(StoredPlayer p)
	{
		p.Decks[0].Cards.Remove(KING_ALDRIC);
		p.Decks[0].Cards.Add(KNIGHT_CAPTAIN);
		p.Cards.Remove(KING_ALDRIC);
		p.Cards[KNIGHT_CAPTAIN] = 2;
	}

	[Fact]
	public void BrowsingTheCollectionPagesFiltersAndShowsACardsDetailAndIllustration()
	{
		using (GameSession game = new GameSession())
		{
			string screen = OpenDecks(game, "Ann");
			Assert.Contains("DecksUI.cardsScroLabel: \"Page 1\"", screen);
			Assert.Contains("\"Order Squire\"", screen);
			game.Run("call DecksUI.OnRightArrawClick");
			game.Run("call DecksUI.OnRightArrawClick");
			screen = game.Until("\"Page 3\"");
			Assert.DoesNotContain("\"Order Squire\"", screen);
			game.Run("call DecksUI.OnLeftArrawClick");
			screen = game.Until("\"Page 2\"");

			// The long press opens the card's detail; the illustration shows its back text.
			game.Run("hold " + Card(screen, "King Aldric") + " 1");
			Assert.Equal(2, Names(game.Run("show")).FindAll(n => n == "King Aldric").Count);
			game.Run("call DecksUI.ShowIllCard");
			screen = game.Until("DecksUI.maxDesc: \"Long live the king.\"");
			Assert.Single(Names(screen).FindAll(n => n == "King Aldric"));
			game.Run("call DecksUI.CloseIllCard");
			Assert.DoesNotContain("maxDesc", game.Run("show"));

			// A profession tab goes to its class's first page: the neutral cards.
			game.Run("tap DeckUITopFilterProfession.allProfession[3]");
			screen = game.Until("\"Page 3\"");
			Assert.Contains("\"Village Militia\"", screen);

			// Cost 8 and more, then (the set tab cleared) equipment, epic rarity and a keyword.
			game.Run("tap DeckUITopFilterState[0]");
			game.Run("tap " + Named(game.Run("show"), "DeckUITopFilterListItem", "lblString", "8+"));
			screen = game.Until("DeckUITopFilterState[0].lblString: \"8+\"");
			Assert.Equal(new[] { "King Aldric" }, Names(screen));
			game.Run("tap DeckUITopFilterState[0]");
			game.Run("tap DeckUITopFilterState[1]");
			game.Run("tap " + Named(game.Run("show"), "DeckUITopFilterListItem", "lblString", "Equipment"));
			screen = game.Until("DeckUITopFilterState[1].lblString: \"Equipment\"");
			Assert.NotEmpty(Names(screen));
			Assert.All(Names(screen), n => Assert.Contains(n, new[] { "Blessed Blade", "Lance of Dawn", "Short Sword", "Leather Armor", "Battle Axe", "Tower Shield" }));
			game.Run("tap DeckUITopFilterState[1]");
			game.Run("tap DeckUITopFilterState[2]");
			game.Run("tap " + Named(game.Run("show"), "DeckUITopFilterListItem", "lblString", "Epic"));
			screen = game.Until("DeckUITopFilterState[2].lblString: \"Epic\"");
			Assert.Equal(new[] { "Frost Giant", "Lance of Dawn", "Meteor" }, Sorted(Names(screen)));
			game.Run("tap DeckUITopFilterState[2]");
			game.Run("tap DeckUITopFilterState[3]");
			game.Run("type DeckUITopFilterList.searchContent guard");
			game.Run("tap DeckUITopFilterList.searchBtn");
			screen = game.Until("DeckUITopFilterState[3].lblString: \"guard\"");
			Assert.Equal(new[] { "Royal Guard", "Stone Guard" }, Sorted(Names(screen)));
		}
	}

	static List<string> Sorted(List<string> names)
	{
		names.Sort(string.CompareOrdinal);
		return names;
	}

	[Fact]
	public void EditingADeckChoosesItsHeroAddsAndRemovesCardsRenamesAndSavesIt()
	{
		using (GameSession game = new GameSession())
		{
			// Two Order Squires (limit 3) and two King Aldrics (limit 1).
			string screen = OpenDecks(game, "Cal", p => { p.Cards[ORDER_SQUIRE] = 2; p.Cards[KING_ALDRIC] = 2; });
			game.Run("tap GameUIDeck[1]");
			game.Until("DecksUIDecks.profSel[0]: toggle off");
			game.Run("tap DecksUIDecks.profSel[1]");
			game.Run("call DecksUIDecks.OnProfSelChanged");
			game.Until("DecksUIDecks.profTitle: \"Sage\"");
			game.Run("tap DecksUIDecks.profSel[0]");
			game.Run("call DecksUIDecks.OnProfSelChanged");
			game.Until("DecksUIDecks.profTitle: \"Knight\"");
			game.Run("call GameUIDeck.OnBtnOk");
			screen = game.Until("GameUIDeck.btnSave: button on");
			Assert.DoesNotContain("profSel", screen);

			// Into the deck by drag and by tap; the third copy is past the two owned.
			string squire = Card(screen, "Order Squire");
			game.Run("drag " + squire + " DecksUI.editorView");
			game.Until(squire + ".cardNum: \"1/2\"");
			game.Run("tap " + squire);
			game.Run("tap " + squire);
			screen = game.Until(squire + ".cardNum: \"2/2\"");
			Assert.Contains("DecksUIDecks.lblCount: \"[FFFFFF]2[-]\"", screen);
			// The next page, the Knight's own cards: a second King Aldric is past the limit of one.
			game.Run("call DecksUI.OnRightArrawClick");
			screen = game.Until("\"Page 2\"");
			string king = Card(screen, "King Aldric");
			game.Run("tap " + king);
			game.Run("tap " + king);
			screen = game.Until(king + ".cardNum: \"MAX/2\"");
			Assert.Contains("DecksUIDecks.lblCount: \"[FFFFFF]3[-]\"", screen);
			// A tap on a deck row takes one copy out.
			game.Run("tap " + Named(screen, "DeckUIEditCard", "lblCardName", "Order Squire"));
			game.Until("DecksUIDecks.lblCount: \"[FFFFFF]2[-]\"");

			game.Run("type GameUIDeck.lblName Paladins");
			game.Run("call DecksUIDecks.OnBtnSave");
			game.Until("PopUI.lblDesc: \"This deck does not have 40 cards. Save anyway?\"");
			game.Run("tap PopUI.btn1");
			screen = game.Until("Deck Button 1: button on");
			Assert.Contains("lblName: input \"Paladins\" \"Paladins\"", screen);
			lock (game.Server.SyncRoot)
			{
				StoredDeck deck = game.Stored().Decks[1];
				Assert.Equal("Paladins", deck.Name);
				Assert.Equal(1, deck.Hero);
				Assert.Equal(new[] { ORDER_SQUIRE, KING_ALDRIC }, deck.Cards.ToArray());
				Assert.Equal(3, deck.Available);
			}
		}
	}

	[Fact]
	public void SavingAsksOnlyWithOtherThanFortyCardsAndLeavingWithChangesAsksFirst()
	{
		using (GameSession game = new GameSession())
		{
			OpenDecks(game, "Dee");
			game.Run("tap GameUIDeck[0]");
			string screen = game.Until("DecksUIDecks.lblCount: \"[10FF00]40[-]\"");
			// Reset takes the editor back to the saved deck and clear empties it, each with its cost chart.
			float[] chart = Bars();
			game.Run("tap " + Named(screen, "DeckUIEditCard", "lblCardName", "Order Squire"));
			game.Run("call DecksUIDecks.OnBtnReset");
			game.Until("DecksUIDecks.lblCount: \"[10FF00]40[-]\"");
			Assert.Equal(chart, Bars());
			game.Run("call DecksUIDecks.OnClear");
			game.Until("DecksUIDecks.lblCount: \"[FFFFFF]0[-]\"");
			Assert.All(Bars(), b => Assert.Equal(0f, b));
			game.Run("call DecksUIDecks.OnBtnReset");
			screen = game.Until("DecksUIDecks.lblCount: \"[10FF00]40[-]\"");
			Assert.Equal(chart, Bars());
			game.Run("tap " + Named(screen, "DeckUIEditCard", "lblCardName", "Order Squire"));
			game.Until("DecksUIDecks.lblCount: \"[FFFFFF]39[-]\"");
			game.Run("call DecksUIDecks.OnBtnSave");
			game.Until("This deck does not have 40 cards. Save anyway?");
			game.Run("tap PopUI.btn2");
			game.Run("call DecksUI.OnBtnBack");
			game.Until("PopUI.lblDesc: \"Discard your changes?\"");
			game.Run("tap PopUI.btn2");
			screen = game.Run("show");
			NoPop(screen);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(40, game.Stored().Decks[0].Cards.Count);
			}

			// The card back from the page: forty cards save without asking.
			game.Run("tap " + Card(screen, "Order Squire"));
			game.Until("DecksUIDecks.lblCount: \"[10FF00]40[-]\"");
			game.Run("call DecksUIDecks.OnBtnSave");
			// Back on the deck list (its button shows outside the editor).
			screen = game.Until("DecksUI.decksButton");
			NoPop(screen);
			game.Run("call DecksUI.OnBtnBack");
			game.Until("MainMenuUI");
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(40, game.Stored().Decks[0].Cards.Count);
				Assert.Equal(0, game.Stored().Decks[0].Available);
			}
		}
	}

	[Fact]
	public void ClearingADeckAsksFirstThenEmptiesIt()
	{
		using (GameSession game = new GameSession())
		{
			string screen = OpenDecks(game, "Eve");
			Assert.Contains("lblName: input \"\" \"Starter\"", screen);
			game.Run("tap GameUIDeck[0].btnClear");
			game.Until("PopUI.lblDesc: \"Clear the deck Starter?\"");
			game.Run("tap PopUI.btn2");
			game.Run("tap GameUIDeck[0].btnClear");
			game.Until("PopUI.lblDesc: \"Clear the deck Starter?\"");
			game.Run("tap PopUI.btn1");
			screen = game.Until("Deck Button 0: button off");
			Assert.DoesNotContain("\"Starter\"", screen);
			lock (game.Server.SyncRoot)
			{
				StoredDeck deck = game.Stored().Decks[0];
				Assert.Equal("", deck.Name);
				Assert.Equal(0, deck.Hero);
				Assert.Empty(deck.Cards);
				Assert.True(deck.Empty);
			}
		}
	}

	[Fact]
	public void ComposingPaysTheFormulaAndResavesTheDeckThatHeldTheMaterials()
	{
		using (GameSession game = new GameSession())
		{
			OpenDecks(game, "Fay", TwoCaptainsNoKing);
			game.Run("call DecksUI.OnBtnForge");
			game.Until("DeckUIForge.btnMerge: button off");

			// Arcane Student: 10 and 5 of the first two resources and 100 money.
			game.Run("tap DeckUITopFilterProfession.allProfession[2]");
			string student = Card(game.Until("\"Arcane Student\""), "Arcane Student");
			game.Run("tap " + student);
			game.Until("DeckUIForge.lblNeedNum[1]: \"X5\"");
			game.Run("call DeckUIForge.OnBtnMerge");
			string screen = game.Until(student + ".cardNum: \"1\"");
			Assert.Contains("PlayerInfoBar.lblMoney: \"900\"", screen);
			Assert.Contains("PlayerInfoBar.lblResourse[0]: \"90\"", screen);
			Assert.Contains("PlayerInfoBar.lblResourse[1]: \"95\"", screen);

			// King Aldric takes both Knight Captains, which the starter deck holds: asked first, once cancelled.
			game.Run("tap DeckUITopFilterProfession.allProfession[1]");
			string king = Card(game.Until("\"King Aldric\""), "King Aldric");
			game.Run("tap " + king);
			game.Until("DeckUIForge.lblNeedNum[4]: \"X800\"");
			game.Run("call DeckUIForge.OnBtnMerge");
			game.Until("PopUI.lblDesc: \"A material card is in a deck. Forge anyway?\"");
			game.Run("tap PopUI.btn2");
			Assert.Contains("DeckUIForge.btnMerge: button on", game.Run("show"));
			game.Run("call DeckUIForge.OnBtnMerge");
			game.Until("A material card is in a deck. Forge anyway?");
			game.Run("tap PopUI.btn1");
			screen = game.Until(king + ".cardNum: \"1\"");
			// A legendary card offers a share.
			game.Until("ShareItemUI.lblInfo: \"I forged King Aldric!\"");
			Assert.Contains("PlayerInfoBar.lblMoney: \"100\"", screen);
			Assert.Contains("PlayerInfoBar.lblResourse[3]: \"80\"", screen);
			// The deck is saved again without them.
			Stores(game, p => Copies(p.Decks[0], KNIGHT_CAPTAIN) == 0);
			lock (game.Server.SyncRoot)
			{
				StoredPlayer p = game.Stored();
				Assert.Equal(1, p.CardCount(ARCANE_STUDENT));
				Assert.Equal(1, p.CardCount(KING_ALDRIC));
				Assert.Equal(0, p.CardCount(KNIGHT_CAPTAIN));
				Assert.Equal(100, p.Money);
				Assert.Equal(new[] { 90, 95, 100, 80 }, p.Resources);
				Assert.Equal(38, p.Decks[0].Cards.Count);
				Assert.Equal(3, p.Decks[0].Available);
			}

			// A second copy: an owned card opens on its melt side, and the swipe to the forge side composes it.
			game.Run("call ShareItemUI.Close");
			game.Run("tap DeckUITopFilterProfession.allProfession[2]");
			student = Card(game.Until("\"Arcane Student\""), "Arcane Student");
			game.Run("tap " + student);
			game.Until("DeckUIForge.btnMelt: button on");
			game.Run("call DeckUIForge.OnDragFinished");
			game.Run("call DeckUIForge.OnBtnMerge");
			game.Until(student + ".cardNum: \"2\"");
			Assert.DoesNotContain("TownHallRewardUI", game.Until("DeckUIForge.btnMelt: button off"));
		}
	}

	[Fact]
	public void ForgingAndMeltingAreOffWithoutTheMaterialsOrTheCard()
	{
		using (GameSession game = new GameSession())
		{
			OpenDecks(game, "Gus", p => p.Money = 90);
			game.Run("call DecksUI.OnBtnForge");
			game.Run("tap DeckUITopFilterProfession.allProfession[2]");
			game.Run("tap " + Card(game.Until("\"Arcane Student\""), "Arcane Student"));
			string screen = game.Until("DeckUIForge.lblNeedNum[4]: \"X100\"");
			Assert.Contains("DeckUIForge.btnMerge: button off", screen);
			Assert.Contains("DeckUIForge.btnMelt: button off", screen);
			Assert.Throws<Exception>(() => game.Run("tap DeckUIForge.btnMerge"));
			Assert.Throws<Exception>(() => game.Run("tap DeckUIForge.btnMelt"));
		}
	}

	[Fact]
	public void DecomposingGivesTheQualitysResourcesAndAsksFirstForADecksCard()
	{
		using (GameSession game = new GameSession())
		{
			// An Arcane Student, in no deck.
			OpenDecks(game, "Hal", p => p.AddCard(ARCANE_STUDENT, 1));
			game.Run("call DecksUI.OnBtnForge");
			game.Run("tap DeckUITopFilterProfession.allProfession[2]");
			string student = Card(game.Until("\"Arcane Student\""), "Arcane Student");
			game.Run("tap " + student);
			game.Until("DeckUIForge.lblMeltNum[0]: \"X4\"");
			game.Run("call DeckUIForge.OnBtnMelt");
			string screen = game.Until("PlayerInfoBar.lblResourse[0]: \"104\"");
			NoPop(screen);
			While(game, sc => sc.Contains(student + ".cardNum"));

			// King Aldric is in the starter deck: asked first; cancelled, then melted.
			game.Run("tap DeckUITopFilterProfession.allProfession[1]");
			game.Run("tap " + Card(game.Until("\"King Aldric\""), "King Aldric"));
			game.Until("DeckUIForge.lblMeltNum[3]: \"X5\"");
			game.Run("call DeckUIForge.OnBtnMelt");
			game.Until("PopUI.lblDesc: \"This card is in a deck. Melt it anyway?\"");
			game.Run("tap PopUI.btn2");
			Assert.Contains("DeckUIForge.btnMelt: button on", game.Run("show"));
			game.Run("call DeckUIForge.OnBtnMelt");
			game.Until("This card is in a deck. Melt it anyway?");
			game.Run("tap PopUI.btn1");
			game.Until("PlayerInfoBar.lblResourse[3]: \"105\"");
			Stores(game, p => Copies(p.Decks[0], KING_ALDRIC) == 0);
			lock (game.Server.SyncRoot)
			{
				StoredPlayer p = game.Stored();
				Assert.Equal(0, p.CardCount(ARCANE_STUDENT));
				Assert.Equal(0, p.CardCount(KING_ALDRIC));
				Assert.Equal(new[] { 104, 100, 100, 105 }, p.Resources);
				Assert.Equal(39, p.Decks[0].Cards.Count);
				Assert.Equal(3, p.Decks[0].Available);
			}
		}
	}

	[Fact]
	public void TheAssistCardIsClaimedAndSetWithinTheVipQuality()
	{
		using (GameSession game = new GameSession())
		{
			// Order Cleric has earned its 8 points from other players' battles.
			OpenDecks(game, "Ivy", p => { p.FriendCard = ORDER_CLERIC; p.FriendCardPoint = 8; });
			int clerics;
			lock (game.Server.SyncRoot)
			{
				clerics = game.Stored().CardCount(ORDER_CLERIC);
			}
			game.Run("call DecksUI.OnBtnFriendCard");
			string screen = game.Until("DeckUIFriendCard.cardPoint: \"[00ff00]8[-]/8\"");
			Assert.Contains("DeckUIFriendCard.cardName: \"Order Cleric\"", screen);
			Assert.Contains("DeckUIFriendCard.getCard: button on", screen);
			game.Run("call DeckUIFriendCard.GetFriendCard");
			screen = game.Until("DeckUIFriendCard.cardPoint: \"[00ff00]0[-]/8\"");
			Assert.DoesNotContain("getCard", screen);
			// The claimed card flies to the collection: then the page's and the slot's remain.
			screen = While(game, sc => Names(sc).FindAll(n => n == "Order Cleric").Count > 2);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(clerics + 1, game.Stored().CardCount(ORDER_CLERIC));
				Assert.Equal(0, game.Stored().FriendCardPoint);
			}

			// Blessed Blade is rare, above VIP 0's uncommon: refused. Order Squire is common.
			game.Run("tap " + Card(screen, "Blessed Blade"));
			NoPop(game.Run("show"));
			game.Run("tap " + Card(screen, "Order Squire"));
			game.Until("PopUI.lblDesc: \"Set Order Squire as your assist card?\"");
			game.Run("tap PopUI.btn1");
			game.Until("DeckUIFriendCard.cardPoint: \"[00ff00]0[-]/5\"");
			Assert.Contains("DeckUIFriendCard.cardName: \"Order Squire\"", game.Run("show"));
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(ORDER_SQUIRE, game.Stored().FriendCard);
			}

			// The claimed copy is in the collection the screen opens with next time.
			game.Run("call DecksUI.OnBtnBack");
			While(game, sc => !sc.Contains("MainMenuUI") || sc.Contains("DecksUI"));
			game.Run("call MainMenuUI.OnItemClicked 3");
			game.Run("call MainMenuUI.OnItemClicked 3");
			screen = game.Until("DecksUI.cardsScroLabel");
			Assert.Contains(Card(screen, "Order Cleric") + ".cardNum: \"" + (clerics + 1) + "\"", screen);
		}
	}
}
