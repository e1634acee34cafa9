/*
 * Runs a guest login from end to end against a loopback TCP listener. A background thread plays
 * the login server: it reads one framed request and writes one answer. Meanwhile the test pumps
 * engine frames until AccountManager raises success or error. It then checks the request's fields
 * and what the answer left on the host and in AccountManager's bind state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using message;
using UnityEngine;
using Xunit;

// The guest login through AccountManager.
[Collection("Engine")]
public class AccountTests
{
	// The part of NetGameEngine.Start a login needs; its own Start keeps the server list request
	// from running, while NetGameEngine.Update, which runs the received packets, runs as in the game.
	class LoginHost : NetGameEngine
	{
		void Start()
		{
		}

		public void Prepare(int loginPort)
		{
			BaseGameEngine.mController = this;
			GameObject load = new GameObject("Load");
			load.AddComponent<LoadUI>();
			constGameUIs = new GameObject[] { new GameObject("Console"), load, new GameObject("InfoBar") };
			Init();
			typeof(NetGameEngine).GetField("iServerPackgeArray", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(this, new List<BaseServerPacket>());
			ClearPlayerData();
			LoginIP = "127.0.0.1";
			LoginPort = loginPort;
		}
	}

	[Fact]
	public void ImeiLoginSendsTheVisitorLoginAndItsAnswerReachesOnLoginSuccess()
	{
		EngineHost.Reset();
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint and
		// handed to Prepare.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		GameObject ctl = new GameObject("Controller");
		// The object stays inactive while its components are added and Prepare runs, and is only
		// activated afterwards.
		ctl.SetActive(false);
		LoginHost host = ctl.AddComponent<LoginHost>();
		host.resourceManager = ctl.AddComponent<ResourceManager>();
		host.resourceManager.Init();
		host.Prepare(((IPEndPoint)listener.LocalEndpoint).Port);
		ctl.SetActive(true);

		int logins = 0;
		int errors = 0;
		AccountManager.AccountSuccess onLogin = () => logins++;
		AccountManager.AccountError onError = (int state) => errors++;
		AccountManager.OnLoginSuccess += onLogin;
		AccountManager.OnLoginError += onError;
		try
		{
			// The login server: reads the visitor login, answers with the game server, the session
			// and one bound Facebook account.
			Message request = null;
			// Accepts exactly one connection; request is read by the test thread only after a
			// login callback has fired.
			Thread server = new Thread(() => {
				using (TcpClient client = listener.AcceptTcpClient())
				{
					NetworkStream s = client.GetStream();
					request = Frames.Read(s);
					Message answer = new Message();
					answer.cmd = SH_VISITORLOGIN.opCode;
					answer.succ = 0;
					answer.uid = 777;
					answer.p_string_1 = "127.0.0.1";
					answer.p_int_1 = 4321;
					answer.session = "session-777";
					protoGuestInfo bound = new protoGuestInfo();
					bound.plat_id = 2;
					bound.plat_uname = "1234@" + AccountManager.THIRD_PART_ADD_STRS[2];
					answer.guest_info.Add(bound);
					s.Write(Frames.Of(answer));
					// Holds the socket open briefly so the client can read the answer before the
					// using block closes the connection.
					Thread.Sleep(500);
				}
			});
			server.IsBackground = true;
			server.Start();

			AccountManager.ImeiLogin("device-7", false);
			// At most 600 frames with a 2 ms pause each, ending early once either callback has
			// counted.
			for (int i = 0; i < 600 && logins == 0 && errors == 0; i++)
			{
				EngineHost.RunFrame();
				Thread.Sleep(2);
			}

			Assert.Equal(1, logins);
			Assert.Equal(0, errors);
			Assert.Equal(CH_VISITORLOGIN.opCode, request.cmd);
			Assert.Equal("device-7", request.p_string_1);
			Assert.Equal(SystemInfo.deviceModel, request.p_string_3);
			Assert.Equal(777, host.playerData.uId);
			Assert.Equal("127.0.0.1", host.GameSIP);
			Assert.Equal(4321, host.GameSPort);
			Assert.Equal("session-777", host.session);
			Assert.Equal("1234@facebook", AccountManager.IsBind(2));
			Assert.Null(AccountManager.IsBind(1));
			Assert.False(AccountManager.IsVisitor());
		}
		finally
		{
			// The events are static, so the handlers must be removed here or they would outlive
			// this test.
			AccountManager.OnLoginSuccess -= onLogin;
			AccountManager.OnLoginError -= onError;
			listener.Stop();
			EngineHost.Reset();
		}
	}
}
