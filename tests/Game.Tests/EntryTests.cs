using Xunit;

public class EntryTests
{
	[Fact]
	public void AVisitorEntersTheMainMenuWithItsNameGoldAndMoney()
	{
		using (GameSession game = new GameSession())
		{
			game.EnterMainMenu("Bob");
			string screen = game.Until("lblMoney: \"1000\"");
			Assert.Contains("lblGold: \"100\"", screen);
			game.Run("tap PlayerInfoBar.btnInfo");
			game.Until("\"Bob\"");
		}
	}
}
