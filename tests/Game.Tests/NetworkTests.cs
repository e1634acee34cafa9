using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	[Fact]
	public void LoginGoesOutAndSplitAndJoinedFramesReachTheEngineWholeAndInOrder()
	{
		EngineHost.Reset();
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		int port = ((IPEndPoint)server.LocalEndpoint).Port;
		try
		{
			// No server list answers (a closed port): the engine only starts; the listener is the login server.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int closedPort = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			NetGameEngine engine = Scene.Build("http://127.0.0.1:" + closedPort + "/initGame.php");
			EngineHost.RunFrame();
			engine.LoginIP = "127.0.0.1";
			engine.LoginPort = port;
			engine.OnLogin("alice", "secret", 3);
			using (Socket link = server.AcceptSocket())
			{
				// CH_LOGIN waits for the connect, which reaches the game on a frame.
				RunUntil(() => link.Available > 0);
				NetworkStream stream = new NetworkStream(link);
				stream.ReadTimeout = 5000;
				message.Message login = Frames.Read(stream);
				Assert.Equal(1002, login.cmd);
				Assert.Equal("alice", login.p_string_1);
				Assert.Equal("secret", login.p_string_2);
				Assert.Equal(1, login.p_int_1);
				Assert.Equal(3, login.p_int_2);

				// Four SS_TESTCHARGE replies (gold in p_int_1): the first split inside its body across
				// two sends, the next two in one send with the first byte of the fourth's length, then
				// the rest of the fourth. The engine runs one packet a frame.
				byte[] first = Charge(111);
				link.Send(first, 0, 3, SocketFlags.None);
				RunFrames(10);
				Assert.Equal(0, engine.playerData.gold);
				link.Send(first, 3, first.Length - 3, SocketFlags.None);
				byte[] second = Charge(222);
				byte[] third = Charge(333);
				byte[] fourth = Charge(444);
				byte[] both = new byte[second.Length + third.Length + 1];
				Buffer.BlockCopy(second, 0, both, 0, second.Length);
				Buffer.BlockCopy(third, 0, both, second.Length, third.Length);
				both[both.Length - 1] = fourth[0];
				List<int> seen = new List<int>();
				Func<int, Func<bool>> goldReaches = last => () =>
				{
					int gold = engine.playerData.gold;
					if (gold != 0 && (seen.Count == 0 || seen[seen.Count - 1] != gold))
						seen.Add(gold);
					return gold == last;
				};
				link.Send(both);
				RunUntil(goldReaches(333));
				link.Send(fourth, 1, fourth.Length - 1, SocketFlags.None);
				RunUntil(goldReaches(444));
				Assert.Equal(new int[] { 111, 222, 333, 444 }, seen);
			}
		}
		finally
		{
			server.Stop();
			EngineHost.Reset();
		}
	}

	static byte[] Charge(int gold)
	{
		ProtoPacketWriter w = new ProtoPacketWriter();
		w.WriteOpcode(SS_TESTCHARGE.opCode, SS_TESTCHARGE.opCommand);
		w.WriteI(gold);
		return w.GetBuff();
	}

	static void RunFrames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Thread.Sleep(5);
			EngineHost.RunFrame();
		}
	}

	static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++)
		{
			Thread.Sleep(5);
			EngineHost.RunFrame();
		}
		Assert.True(done(), "timed out");
	}
}
