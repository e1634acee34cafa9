extern alias server;

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using StandInServer = server::GameServer.StandInServer;

/// <summary>
/// What a test drives: a player's typed commands and the screen they show. Deadlines are in real seconds: frames
/// run unpaced in-process, paced in a Player process.
/// </summary>
public abstract class Driver
{
	public const double TIMEOUT = 30;

	/// <summary>Runs a typed command and returns what it printed; a command that fails fails the test.</summary>
	public abstract string Run(string line);

	/// <summary>Runs frames until `show` holds the text; returns that screen.</summary>
	public string Until(string text, double seconds = TIMEOUT)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			string screen = Run("show");
			if (screen.Contains(text))
				return screen;
			Run("wait 0.1");
			Thread.Sleep(5);
		}
		throw new Exception("never shown: " + text + "\n" + Run("show"));
	}

	/// <summary>Runs frames until `show` no longer holds the text.</summary>
	public void UntilGone(string text)
	{
		for (int i = 0; i < 300 && Run("show").Contains(text); i++)
			Run("wait 0.1");
		Xunit.Assert.DoesNotContain(text, Run("show"));
	}

	/// <summary>From the program's start to the main menu: a new visitor names the player and skips the tutorial.</summary>
	public string EnterMainMenu(string nick)
	{
		Until("Tap to start");
		Run("call CoverUI.OnCoverClicked");
		Until("UserSetInfoUI");
		Run("type UserSetInfoUI.inputUsername " + nick);
		Run("call UserSetInfoUI.OnSelectId 1");
		Run("call UserSetInfoUI.OnBtnOk");
		Until("PopUI");
		Run("tap PopUI.btn2");
		return Until("MainMenuUI");
	}
}

/// <summary>
/// The program as a person uses it, in-process: the server stand-in on free loopback ports, the scene the Player
/// builds, and the Player's typed commands.
/// </summary>
public class GameSession : Driver, IDisposable
{
	public StandInServer Server;
	public Commands Player;
	public string Url;
	public string DataPath;
	public string DeviceId;
	bool iOwnServer;
	NetGameEngine iEngine;

	/// <summary>With a server given, the session leaves it running when it ends (a player coming back to it).</summary>
	public GameSession(StandInServer server = null, string deviceId = null, string dataPath = null)
	{
		EngineHost.Reset();
		DropStaticHandlers();
		// A program starts with no tutorial panel shown: the last scene's flag would block the guides and the back key.
		GuildUI.shownedUI = false;
		iOwnServer = server == null;
		Server = server ?? StandInServer.Start(FreePorts(), null);
		Server.MatchWaitSeconds = 1;
		Url = "http://127.0.0.1:" + Server.Port + "/initGame.php";
		DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-test").FullName;
		DeviceId = deviceId ?? "t-" + Guid.NewGuid().ToString("N");
		EngineHost.DeviceId = DeviceId;
		EngineHost.PersistentDataPath = DataPath;
		iEngine = Scene.Build(Url);
		Player = new Commands(iEngine);
	}

	/// <summary>The program started again on the same server and PlayerPrefs as the device, back at the main menu.</summary>
	public GameSession StartAgain(string deviceId)
	{
		GameSession again = new GameSession(Server, deviceId, DataPath);
		again.Until("Tap to start");
		again.Run("call CoverUI.OnCoverClicked");
		again.Until("MainMenuUI");
		return again;
	}

	/// <summary>What the server stand-in stores for this session's device.</summary>
	public server::GameServer.Player Stored()
	{
		return Server.FindPlayerByAccount(DeviceId);
	}

	public override string Run(string line)
	{
		string said = Player.Run(line);
		if (said.StartsWith("error:"))
			throw new Exception(line + " -> " + said + "\n" + Player.Run("show"));
		return said;
	}

	public void Dispose()
	{
		// The program ends: its connections close with it, as the server sees a player leave.
		iEngine.Disconnect();
		EngineHost.Reset();
		DropStaticHandlers();
		if (iOwnServer)
			Server.Stop();
	}

	/// <summary>
	/// A program starts with nothing on the game's static events. EngineHost.Reset destroys a scene's screens
	/// without their DestroyUI, so what they subscribed (AccountManager's login events, the billing results)
	/// would still answer in the next scene.
	/// </summary>
	public static void DropStaticHandlers()
	{
		foreach (Type t in typeof(BaseGameEngine).Assembly.GetTypes())
		{
			foreach (EventInfo e in t.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				FieldInfo f = t.GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic);
				if (f != null)
					f.SetValue(null, null);
			}
		}
	}

	/// <summary>The first of four free consecutive loopback ports (HTTP, login, game, match).</summary>
	public static int FreePorts()
	{
		System.Random random = new System.Random();
		for (int tries = 0; ; tries++)
		{
			int port = random.Next(20000, 60000);
			bool free = true;
			for (int i = 0; i < 4 && free; i++)
			{
				try
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, port + i);
					probe.Start();
					probe.Stop();
				}
				catch (SocketException)
				{
					free = false;
				}
			}
			if (free || tries > 50)
				return port;
		}
	}
}

/// <summary>A second player: the Player program in its own process (the engine is one per process).</summary>
public class RemotePlayer : Driver, IDisposable
{
	Process iProcess;

	public RemotePlayer(string url, string deviceId = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll") + " " + url);
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.Environment["GAME_DEVICE_ID"] = deviceId ?? "r-" + Guid.NewGuid().ToString("N");
		start.Environment["GAME_DATA"] = Directory.CreateTempSubdirectory("game-remote").FullName;
		iProcess = Process.Start(start);
		iProcess.ErrorDataReceived += (s, e) => { };
		iProcess.BeginErrorReadLine();
	}

	public override string Run(string line)
	{
		iProcess.StandardInput.WriteLine(line);
		iProcess.StandardInput.Flush();
		System.Text.StringBuilder said = new System.Text.StringBuilder();
		for (string l = iProcess.StandardOutput.ReadLine(); l != null && l != ">"; l = iProcess.StandardOutput.ReadLine())
			said.AppendLine(l);
		if (said.ToString().StartsWith("error:"))
			throw new Exception(line + " -> " + said);
		return said.ToString();
	}

	public void Dispose()
	{
		try
		{
			iProcess.StandardInput.WriteLine("quit");
			iProcess.StandardInput.Close();
			if (!iProcess.WaitForExit(5000))
				iProcess.Kill();
		}
		catch (Exception)
		{
		}
	}
}

/// <summary>The servers' frames: a 2-byte big-endian body length and a protobuf-net Message.</summary>
public static class Frames
{
	public static byte[] Of(message.Message m)
	{
		MemoryStream body = new MemoryStream();
		ProtoBuf.Serializer.Serialize(body, m);
		byte[] frame = new byte[body.Length + 2];
		frame[0] = (byte)(body.Length >> 8);
		frame[1] = (byte)body.Length;
		Array.Copy(body.ToArray(), 0, frame, 2, body.Length);
		return frame;
	}

	/// <summary>The next whole frame's Message; IOException when the stream closes first.</summary>
	public static message.Message Read(Stream s)
	{
		byte[] head = ReadAll(s, 2);
		byte[] body = ReadAll(s, (head[0] << 8) + head[1]);
		return ProtoBuf.Serializer.Deserialize<message.Message>(new MemoryStream(body));
	}

	static byte[] ReadAll(Stream s, int length)
	{
		byte[] buff = new byte[length];
		int got = 0;
		while (got < length)
		{
			int n = s.Read(buff, got, length - got);
			if (n <= 0) throw new IOException("closed");
			got += n;
		}
		return buff;
	}
}
