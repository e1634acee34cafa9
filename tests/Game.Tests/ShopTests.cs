/*
 * Drives a game session from the main menu through the shop and the vault, checking both the
 * screen text and the player record the server stores. Stored values are read only while holding
 * the server's SyncRoot lock, usually once before the actions as a baseline and once after, so the
 * checks compare differences rather than absolute amounts. The shop helper opens a tab, the vault
 * helper goes there through the shop's back button, and the pack helper opens and closes one pack.
 * The billing failure handler is attached for one test and detached in a finally block.
 */
extern alias server;

using System.Collections.Generic;
using Xunit;
using ServerPlayer = server::GameServer.Player;

// The shop and the card packs, driven from the program's start.
public class ShopTests
{
	/// <summary>
	/// Taps the bottom bar's market entry, waits for the shop, taps the tab's toggle and then calls
	/// OnToggleChanged itself. Tab 0 holds the basic packs and the gold-priced rows, tab 1 the gold
	/// bought with real money, and tab 2 the ticket bundle.
	/// </summary>
	static void OpenShopTab(GameSession game, int tab)
	{
		game.Run("tap SysBarUI.goChild1.Market");
		game.Until("ShopUI");
		game.Run("tap ShopUI.tglShopType[" + tab + "]");
		game.Run("call ShopUI.OnToggleChanged");
	}

	/// <summary>
	/// Adds up the per-card counts, so each copy of a card counts once; an empty collection gives
	/// 0.
	/// </summary>
	static int CardTotal(ServerPlayer p)
	{
		int n = 0;
		foreach (int count in p.Cards.Values)
		{
			n += count;
		}
		return n;
	}

	[Fact]
	public void ItemsBoughtWithMoneyAndGoldFromTwoTabsReachThePlayerAndTheInfoBar()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Ann");
			int packs, tickets;
			// Baselines taken before any purchase, so the final checks add 5 packs and 5 tickets
			// to these values instead of assuming the starting amounts.
			lock (game.Server.SyncRoot)
			{
				packs = game.Stored().Packs[0];
				tickets = game.Stored().Ticket;
			}
			OpenShopTab(game, 0);
			game.Until("\"Basic Pack\"");
			// The first row's second size: five packs for 450 money, bought at once.
			game.Run("tap ShopChildItemUI[1]");
			game.Run("call ShopUI.OnBtnBuy");
			// The second size costs 450, so 1000 money minus 450 leaves 550; the reward list shows
			// the five packs.
			string screen = game.Until("lblMoney: \"550\"");
			Assert.Contains("\"Purchase complete!\"", screen);
			Assert.Contains("TownHallRewardUI.Num: \"5\"", screen);
			// A gold item asks first.
			game.Run("tap ShopUIItem[1]");
			game.Run("call ShopUI.OnBtnBuy");
			game.Until("\"Buy this item?\"");
			game.Run("tap PopUI.btn1");
			// 100 gold minus 20 leaves 80, and this row adds one hero pack (Packs[1]).
			game.Until("lblGold: \"80\"");

			game.Run("tap ShopUI.tglShopType[2]");
			game.Run("call ShopUI.OnToggleChanged");
			game.Until("\"Ticket Bundle\"");
			game.Run("call ShopUI.OnBtnBuy");
			// The bundle selected by default costs 50 money (550 to 500) and adds the five
			// tickets.
			game.Until("lblMoney: \"500\"");
			game.Run("tap ShopUIItem[2]");
			game.Run("call ShopUI.OnBtnBuy");
			game.Run("tap PopUI.btn1");
			// The second gold row costs 40 (80 to 40) and grants card back 12.
			screen = game.Until("lblGold: \"40\"");
			Assert.Contains("\"Crimson Card Back\"", screen);

			lock (game.Server.SyncRoot)
			{
				ServerPlayer p = game.Stored();
				Assert.Equal(500, p.Money);
				Assert.Equal(40, p.Gold);
				Assert.Equal(packs + 5, p.Packs[0]);
				Assert.Equal(1, p.Packs[1]);
				Assert.Equal(tickets + 5, p.Ticket);
				Assert.Contains(12, p.CardBacks);
			}
		}
	}

	[Fact]
	public void AnItemThePlayerCantAffordIsRefusedWithItsMessage()
	{
		using (GameSession game = new GameSession())
		{
			// With 50 money and 10 gold, neither the basic pack nor the gold row can be afforded.
			game.Server.StartMoney = 50;
			game.Server.StartGold = 10;
			game.EnterMainMenu("Ann");
			OpenShopTab(game, 0);
			game.Until("\"Basic Pack\"");
			game.Run("call ShopUI.OnBtnBuy");
			game.Until("\"Not enough money.\\n(code:3015)\"");
			game.Run("tap PopUI.btn1");
			game.Run("tap ShopUIItem[1]");
			game.Run("call ShopUI.OnBtnBuy");
			game.Run("tap PopUI.btn1");
			// The gold row still asks for confirmation first; only after the first button is
			// tapped does the refusal with code 3014 appear.
			string screen = game.Until("\"Not enough gold.\\n(code:3014)\"");
			Assert.Contains("lblMoney: \"50\"", screen);
			Assert.Contains("lblGold: \"10\"", screen);
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(50, game.Stored().Money);
				Assert.Equal(10, game.Stored().Gold);
				Assert.Equal(0, game.Stored().Packs[1]);
			}
		}
	}

	[Fact]
	public void GoldForRealMoneyAndTheTestChargeAreRefusedUnpaid()
	{
		List<string> refused = new List<string>();
		// Records each failure as "product reason". The handler is removed in the finally block so
		// a failed assert cannot leave it attached to the static Billing event.
		Unibill.PurchaseFailedHandler onFailed = (string product, Unibill.FailureReason reason) => refused.Add(product + " " + reason);
		Unibill.Billing.onPurchaseFailed += onFailed;
		try
		{
			using (GameSession game = new GameSession())
			{
				game.EnterMainMenu("Ann");
				OpenShopTab(game, 1);
				game.Until("\"Handful of Gold\"");
				game.Run("call ShopUI.OnBtnBuy");
				game.Until("\"Buy this item?\"");
				game.Run("tap PopUI.btn1");
				game.Until("\"The purchase failed.\"");
				game.Run("tap PopUI.btn1");
				game.Run("tap ShopUIItem[2]");
				game.Run("call ShopUI.OnBtnBuy");
				game.Run("tap PopUI.btn1");
				game.Until("\"The purchase failed.\"");
				game.Run("tap PopUI.btn1");
				// Both gold products fail with PAYMENT_FAILED, in the order they were bought, and
				// no gold is credited.
				Assert.Equal(new List<string> { "com.game.gold60 PAYMENT_FAILED", "com.game.gold1400 PAYMENT_FAILED" }, refused);

				// The charge button is refused with code 3017; gold stays at the starting 100.
				game.Run("call ShopUI.OnBtnCharge");
				string screen = game.Until("\"Gold can only be bought in the store.\\n(code:3017)\"");
				Assert.Contains("lblGold: \"100\"", screen);
				lock (game.Server.SyncRoot)
				{
					Assert.Equal(100, game.Stored().Gold);
				}
			}
		}
		finally
		{
			Unibill.Billing.onPurchaseFailed -= onFailed;
		}
	}

	// From the main menu through the shop's back button and the hub's vault.
	static void OpenVault(GameSession game)
	{
		game.Run("call ShopUI.OnBtnBack");
		game.Until("GameSetUI");
		game.Run("call GameSetUI.OnVaultClicked");
		game.Until("OpenCardsUI");
	}

	// Drops a key on the slot and waits for the five cards; then closes them.
	static string OpenPack(GameSession game, int key)
	{
		game.Run("drag OpenCardsKeyItem[" + key + "] OpenCardsUI.DropCont");
		// GameUICard[4] is the fifth card, so waiting for it waits for the whole pack.
		string screen = game.Until("GameUICard[4].cardName");
		// The key in the middle closes them once they have settled.
		game.Run("wait 1");
		game.Run("tap OpenCardsUI.midKey");
		game.Run("wait 2");
		return screen;
	}

	[Fact]
	public void OpeningPacksOfEachKindDrawsFiveCardsIntoTheCollection()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Ann");
			OpenShopTab(game, 0);
			game.Until("\"Basic Pack\"");
			game.Run("tap ShopChildItemUI[1]");
			game.Run("call ShopUI.OnBtnBuy");
			game.Until("lblMoney: \"550\"");
			// Gold rows 1 and 2 each go through the confirmation pop; 100 gold minus 20 and 50
			// leaves 30. They supply the hero and legend packs opened with keys 1 and 2.
			for (int row = 1; row <= 2; row++)
			{
				game.Run("tap ShopUIItem[" + row + "]");
				game.Run("call ShopUI.OnBtnBuy");
				game.Run("tap PopUI.btn1");
			}
			game.Until("lblGold: \"30\"");
			OpenVault(game);
			int packs, cards;
			lock (game.Server.SyncRoot)
			{
				packs = game.Stored().Packs[0];
				cards = CardTotal(game.Stored());
			}
			// Waits until key 0's count matches the stored number of basic packs.
			game.Until("OpenCardsKeyItem[0].lblCount: \"x" + packs + "\"");

			// A basic pack, the hero pack and the legend pack: the first three keys.
			string screen = OpenPack(game, 0);
			Assert.Contains("OpenCardsKeyItem[0].lblCount: \"x" + (packs - 1) + "\"", screen);
			OpenPack(game, 1);
			OpenPack(game, 2);
			screen = game.Run("show");
			// Only the first opening used a basic pack; the card objects are gone once each pack
			// has been closed.
			Assert.Contains("OpenCardsKeyItem[0].lblCount: \"x" + (packs - 1) + "\"", screen);
			Assert.DoesNotContain("GameUICard", screen);

			lock (game.Server.SyncRoot)
			{
				ServerPlayer p = game.Stored();
				Assert.Equal(packs - 1, p.Packs[0]);
				Assert.Equal(0, p.Packs[1]);
				Assert.Equal(0, p.Packs[2]);
				// Three packs of five cards each add 15 cards.
				Assert.Equal(cards + 15, CardTotal(p));
			}
		}
	}

	[Fact]
	public void AKeyDroppedBesideTheSlotOrWithNoPackLeftOpensNothing()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Ann");
			game.Run("tap SysBarUI.goChild1.Market");
			game.Until("ShopUI");
			OpenVault(game);
			// A new player starts with two basic packs.
			game.Until("OpenCardsKeyItem[0].lblCount: \"x2\"");
			int cards;
			lock (game.Server.SyncRoot)
			{
				cards = CardTotal(game.Stored());
			}

			// Dropped on the screen instead of its DropCont slot, the key opens nothing and the
			// count stays at x2.
			game.Run("drag OpenCardsKeyItem[0] OpenCardsUI");
			game.Run("wait 1");
			string screen = game.Until("OpenCardsKeyItem[0].lblCount: \"x2\"");
			Assert.DoesNotContain("GameUICard", screen);
			// A slot without packs shows no key to take: the hero packs' now, the basic packs' once both are opened.
			Assert.Throws<System.Exception>(() => game.Run("drag OpenCardsKeyItem[1] OpenCardsUI.DropCont"));
			OpenPack(game, 0);
			OpenPack(game, 0);
			Assert.Throws<System.Exception>(() => game.Run("drag OpenCardsKeyItem[0] OpenCardsUI.DropCont"));
			game.Run("wait 2");
			Assert.DoesNotContain("GameUICard", game.Run("show"));
			lock (game.Server.SyncRoot)
			{
				Assert.Equal(0, game.Stored().Packs[0]);
				// Two opened packs add 10 cards and leave no basic packs.
				Assert.Equal(cards + 10, CardTotal(game.Stored()));
			}
		}
	}
}
