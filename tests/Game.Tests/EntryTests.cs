using Xunit;

public class EntryTests
{
	[Fact]
	public void AVisitorEntersTheMainMenuWithItsNameGoldAndMoney()
	{
		using (GameSession game = new GameSession())
		{
			string screen = game.EnterMainMenu("Bob");
			Assert.Contains("lblMoney: \"1000\"", screen);
			Assert.Contains("lblGold: \"100\"", screen);
		}
	}
}
