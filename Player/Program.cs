// The start: builds the main scene, runs frames at 30 a second and, between frames, the lines typed on the
// standard input (see Commands). Each command's output ends with a line holding only ">".
//
//   dotnet run --project Player -- <server-list URL>      (or the setting GAME_SERVER_LIST)
//
// Other settings: GAME_DEVICE_ID (the device id), GAME_DATA (the PlayerPrefs folder), GAME_RESOURCES.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	const string MARKER = ">";

	static readonly Stopwatch sClock = Stopwatch.StartNew();
	static long sFrames;

	public static int Main(string[] args)
	{
		string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_LIST");
		if (string.IsNullOrEmpty(url))
		{
			Console.Error.WriteLine("usage: Player <server-list URL, e.g. http://127.0.0.1:7700/initGame.php> (or GAME_SERVER_LIST)");
			return 1;
		}
		bool quit = false;
		EngineHost.QuitRequested += delegate() { quit = true; };
		EngineHost.UrlOpened += delegate(string address) { Console.WriteLine("open url: " + address); };

		NetGameEngine engine = Scene.Build(url);
		Commands commands = new Commands(engine);
		commands.RunFrame = PacedFrame;

		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Enqueue(line);
			}
			lines.Enqueue("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		Console.WriteLine(Commands.HELP);
		while (!quit && !commands.Quit)
		{
			string line;
			while (!quit && !commands.Quit && lines.TryDequeue(out line))
			{
				string output = line.TrimStart().StartsWith("#") ? "" : commands.Run(line);
				if (output.Length > 0) Console.WriteLine(output);
				Console.WriteLine(MARKER);
			}
			PacedFrame();
		}
		return 0;
	}

	// One frame, then a sleep until the next one is due; after a long stall the pace starts afresh.
	static void PacedFrame()
	{
		EngineHost.RunFrame();
		sFrames++;
		long due = sFrames * 1000 / 30;
		long now = sClock.ElapsedMilliseconds;
		if (now - due > 1000)
		{
			sClock.Restart();
			sFrames = 0;
		}
		else if (due > now)
		{
			Thread.Sleep((int)(due - now));
		}
	}
}
