using Xunit;

public class BackKeyTests
{
	[Fact]
	public void TheBackKeyLeavesTheShopForTheGameSetAndFirstClosesTheInfoPanel()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			// Each screen's first tutorial panel holds the back key until it is tapped away.
			game.Run("call GuildUI.OnClickStep");
			game.Run("call MainMenuUI.OnItemClicked 2");
			game.Run("call MainMenuUI.OnItemClicked 2");
			game.Until("GameSetUI");
			game.Run("call GuildUI.OnClickStep");
			game.Run("call GameSetUI.OnMacketClicked");
			game.Until("ShopUI");
			game.Run("call GuildUI.OnClickStep");

			game.Run("key Escape");
			string screen = game.Until("GameSetUI");
			Assert.DoesNotContain("ShopUI", screen);
			game.Run("call GuildUI.OnClickStep");

			// Opened and closed, the info panel is hidden again and the key goes on to the screen.
			game.Run("tap PlayerInfoBar.btnInfo");
			game.Until("PlayerInfo.lblPlayerName: \"Bob\"");
			game.Run("call GuildUI.OnClickStep");
			game.Run("tap PlayerInfoBar.btnInfo");
			game.Run("wait 1.5");
			Assert.DoesNotContain("PlayerInfo.", game.Run("show"));
			game.Run("tap PlayerInfoBar.btnInfo");
			game.Until("PlayerInfo.lblPlayerName: \"Bob\"");
			// While it is open the key closes it, and only it.
			game.Run("key Escape");
			game.Run("wait 1.5");
			screen = game.Run("show");
			Assert.DoesNotContain("PlayerInfo.", screen);
			Assert.Contains("GameSetUI", screen);

			game.Run("key Escape");
			game.Until("MainMenuUI");
		}
	}
}
