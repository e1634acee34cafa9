/*
 * Two end-to-end tests of the data start. One plays to the cover and checks each config table
 * against the first row of its shipped CSV file. The other points the game at a port where nothing
 * listens, then checks that the game still reaches the network message and that every config
 * loader fed null still counts as loaded. FirstRow and Cells read the CSV files with their own
 * small reader rather than through the game, so the game's tables are compared with the raw text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>The first data row of Resources/Csv/name.txt, by column name (plain CSV: quotes allowed).</summary>
	static Dictionary<string, string> FirstRow(string name)
	{
		string[] lines = File.ReadAllLines(Path.Combine(EngineHost.ResourcesPath, "Csv", name + ".txt"));
		List<string> head = Cells(lines[0]), row = Cells(lines[1]);
		Dictionary<string, string> ret = new Dictionary<string, string>();
		for (int i = 0; i < head.Count; i++)
			ret[head[i]] = i < row.Count ? row[i] : "";
		return ret;
	}

	/// <summary>
	/// Splits on commas outside quotes and drops the quote characters themselves: `7,"a,b",c` gives
	/// 7, a,b and c, and a doubled quote inside a cell vanishes rather than leaving one quote.
	/// </summary>
	static List<string> Cells(string line)
	{
		List<string> ret = new List<string>();
		System.Text.StringBuilder cell = new System.Text.StringBuilder();
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"') quoted = !quoted;
			else if (c == ',' && !quoted) { ret.Add(cell.ToString()); cell.Clear(); }
			else cell.Append(c);
		}
		ret.Add(cell.ToString());
		return ret;
	}

	[Fact]
	public void TheShippedDataLoadsThroughTheStartAndEachTableAnswersWhatItsFileSays()
	{
		using (GameSession game = new GameSession())
		{
			// The cover starts the visitor login only once every config reported in.
			game.Until("Tap to start");
			Assert.True(BaseGameEngine.GetController().IsConfigLoaded());
			GameLoader data = GameLoader.Instance();
			Dictionary<string, string> r = FirstRow("Cards");
			CardTemplate card = data.GetGameCard(int.Parse(r["id"]));
			Assert.Equal(r["name"], card.name);
			Assert.Equal(r["price"], card.price.ToString());
			// The text after the first ':' of the skills cell is compared with val1 of the card's
			// first skill.
			Assert.Equal(r["skills"].Split(':')[1], card.skills[0].val1.ToString());
			r = FirstRow("Skills");
			Assert.Equal(r["name"], data.GetGameSkill(int.Parse(r["id"])).name);
			r = FirstRow("Heroes");
			Assert.Equal(r["name"], data.GetHero(int.Parse(r["id"])).name);
			Assert.Equal(r["skills"].Split(',')[0], data.GetHero(int.Parse(r["id"])).skills[0].ToString());
			r = FirstRow("Vip");
			Assert.Equal(r["DeckMax"], data.GetVIPInstance(int.Parse(r["Level"])).DeckMax.ToString());
			r = FirstRow("Compose");
			// The compose formats are looked up by the row's result card id, not by position.
			Assert.Equal(r["formatID"], ((GameComposeFormat)data.GetComposeFormats()[int.Parse(r["resultCardTId"])]).formatID.ToString());
			r = FirstRow("Decompose");
			// The count of '|'-separated rewards in the row must equal the number of entries the
			// game holds for that quality.
			Assert.Equal(r["rewards"].Split('|').Length, data.GetDeomposeFormat(int.Parse(r["quality"])).Length);
			r = FirstRow("Storys");
			Assert.Equal(r["name"], data.GetStoryInstance(int.Parse(r["id"])).name);
			r = FirstRow("Plot");
			Assert.Equal(r["talks"].Split('|'), data.GetPlotInstance(int.Parse(r["id"])).mTalkData);
			r = FirstRow("Shop");
			Assert.Contains(data.GetShopItems()[int.Parse(r["tab"])], item => item.name == r["name"] && item.merchandiseId.ToString() == r["merchandiseId"]);
			r = FirstRow("Events");
			Assert.Equal(r["name"], data.GetEvent(int.Parse(r["id"])).name);
			r = FirstRow("Quests");
			Assert.Equal(r["name"], data.GetQuest(int.Parse(r["id"])).name);
			r = FirstRow("LevelSet");
			Assert.Equal(r["exp"], GameHero.heroLevelSet[0].ToString());
			r = FirstRow("Heads");
			Assert.Equal(r["textureName"], data.GetAvatar(int.Parse(r["id"])));
			r = FirstRow("Tokens");
			Assert.Equal(r["name"], data.GetToken(int.Parse(r["id"])).name);
			r = FirstRow("IlluSet");
			Assert.Equal(r["w"], data.GetIllusionSet(r["faceId"]).illW.ToString());
			r = FirstRow("UIEffects");
			Assert.Equal(r["prefabPath"], data.GetUIEffect(r["iconId"]).prefabPath);
			r = FirstRow("Tips");
			Assert.False(string.IsNullOrEmpty(data.GetTips().content));
			r = FirstRow("LoginInfo");
			Assert.NotEmpty(data.GetLoginInfo(true));
			Assert.Equal("Cannot reach the server. Please check your network.", Localization.Get("S000018"));
		}
	}

	[Fact]
	public void WithNoServerListAndNoConfigsTheGameGoesOnToTheNetworkMessage()
	{
		EngineHost.Reset();
		// Binding port 0 gets a free port from the system, and stopping the listener at once
		// leaves a port that refuses connections, so the server list request fails quickly.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		string url = "http://127.0.0.1:" + port + "/initGame.php";
		string network = "ProhibitUI.lblInfo: \"Cannot reach the server. Please check your network.\"";
		// A new program with no answer to the server list says so in the texts it ships with.
		using (RemotePlayer fresh = new RemotePlayer(url))
			fresh.Until(network);
		try
		{
			// No answer to the server list: LoadService(null) leaves no server, and the cover says so.
			Commands player = new Commands(Scene.Build(url));
			string screen = "";
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			// Steps the game 0.1 s at a time, with a short real sleep between steps, until the
			// message shows or Driver.TIMEOUT seconds pass.
			while (clock.Elapsed.TotalSeconds < Driver.TIMEOUT && !screen.Contains(network))
			{
				player.Run("wait 0.1");
				System.Threading.Thread.Sleep(5);
				screen = player.Run("show");
			}
			Assert.Contains(network, screen);
			// A null service list counts as empty.
			Assert.Empty(GameLoader.Instance().GetServiceInfo() ?? new ServerInfo[0]);

			// Every config loader given nothing still reports in, so the login would start.
			GameLoader data = GameLoader.Instance();
			GameLoader.LoadConfigCallBack[] loaders = {
				data.LoadResGameCards, data.LoadResGameSkills, data.LoadVIP, data.LoadResUIEffect, data.LoadResGameFormats,
				data.LoadDeomposeFormat, data.LoadResHero, data.LoadResCardExDesc, data.LoadGameStroys, data.LoadGamePlot,
				data.LoadResShop, data.LoadLoginInfo, data.LoadEvents, data.LoadLevelSet, data.LoadAvatarSet,
				data.LoadResTips, data.ReLoadLocalFile };
			// Each loader is called with null in turn, and the assert below needs every one of
			// them to have reported in.
			foreach (GameLoader.LoadConfigCallBack load in loaders)
				load(null);
			Assert.True(BaseGameEngine.GetController().IsConfigLoaded());
			player.Run("wait 1");
			Assert.Contains("ProhibitUI.lblInfo", player.Run("show"));
		}
		finally
		{
			EngineHost.Reset();
		}
	}
}
