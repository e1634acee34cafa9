using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using message;
using UnityEngine;
using Xunit;

// A PvP match against a loopback match server that plays a fixed SM_* script: enter,
// duel start, the opening hands, the player's turn, a card cast and its answer, game over.
public class MatchTests
{
	const long UID = 4242;
	const long OPP_UID = 999;
	const int PLAYER_ZONE = 0x10000000; // MatchUITarget.ShowState.IsPlayer: "play to the board"

	// The part of NetGameEngine.Start a match needs; the server list, the configs and the login are
	// other jobs. Its own Start keeps NetGameEngine.Start (the server list request) from running,
	// while NetGameEngine.Update, which drives the match engine, runs as in the game.
	class MatchHost : NetGameEngine
	{
		void Start()
		{
		}

		public void Prepare(GameObject[] consoles, GameObject matchUI)
		{
			BaseGameEngine.mController = this;
			constGameUIs = consoles;
			Init();
			typeof(NetGameEngine).GetField("iServerPackgeArray", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(this, new List<BaseServerPacket>());
			ClearPlayerData();
			playerData.uId = UID;
			lastMatch = new GameLastMatch();
			lastMatch.matchType = GameLastMatch.MATCH_TYPE_CHALLENGE; // the PvP engine, no ladder panel
			// The match screen object the missing G_Battle prefab would give, filled in below.
			iGameUIs[(int)UI_SET.UI_MATCH] = matchUI;
		}

		public BaseMatchEngine Engine
		{
			get { return (BaseMatchEngine)typeof(NetGameEngine).GetField("iMatchEngine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this); }
		}
	}

	// Reads the client's frames (2-byte big-endian length + Message) and writes the script's.
	class ScriptedMatchServer : IDisposable
	{
		readonly TcpListener iListener;
		TcpClient iClient;
		NetworkStream iStream;
		public readonly BlockingCollection<Message> Received = new BlockingCollection<Message>();

		public ScriptedMatchServer()
		{
			iListener = new TcpListener(IPAddress.Loopback, 0);
			iListener.Start();
		}

		public int Port { get { return ((IPEndPoint)iListener.LocalEndpoint).Port; } }

		public void Accept()
		{
			Task<TcpClient> t = iListener.AcceptTcpClientAsync();
			Assert.True(t.Wait(5000), "the engine did not connect to the match server");
			iClient = t.Result;
			iStream = iClient.GetStream();
			Thread reader = new Thread(ReadLoop);
			reader.IsBackground = true;
			reader.Start();
		}

		void ReadLoop()
		{
			try
			{
				while (true)
					Received.Add(Frames.Read(iStream));
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		public void Send(Message m)
		{
			Send(m, 0);
		}

		// The frame's first splitAt bytes go out alone, and the game runs frames before the rest follows.
		public void Send(Message m, int splitAt)
		{
			byte[] frame = Frames.Of(m);
			if (splitAt > 0)
			{
				iStream.Write(frame, 0, splitAt);
				RunFor(0.5f);
			}
			iStream.Write(frame, splitAt, frame.Length - splitAt);
		}

		public void Dispose()
		{
			if (iClient != null) iClient.Close();
			iListener.Stop();
		}
	}

	static void RunFor(float seconds)
	{
		int frames = (int)(seconds * 30f) + 1;
		for (int i = 0; i < frames; i++)
		{
			EngineHost.RunFrame();
			// Gives the socket threads time to carry the frames across.
			Thread.Sleep(2);
		}
	}

	// Runs frames until the client has sent a packet.
	static Message NextPacket(ScriptedMatchServer server)
	{
		Message m;
		for (int i = 0; i < 600; i++)
		{
			if (server.Received.TryTake(out m)) return m;
			EngineHost.RunFrame();
			Thread.Sleep(2);
		}
		throw new Exception("the engine sent nothing");
	}

	static Message Msg(int cmd)
	{
		Message m = new Message();
		m.cmd = cmd;
		return m;
	}

	static Message Ints(int cmd, params int[] v)
	{
		Message m = Msg(cmd);
		if (v.Length > 0) m.p_int_1 = v[0];
		if (v.Length > 1) m.p_int_2 = v[1];
		if (v.Length > 2) m.p_int_3 = v[2];
		if (v.Length > 3) m.p_int_4 = v[3];
		if (v.Length > 4) m.p_int_5 = v[4];
		return m;
	}

	static Message Draw(int duel_id, params int[] index_and_card)
	{
		Message m = Ints(4, duel_id);
		for (int i = 0; i < index_and_card.Length; i += 2)
		{
			protoObject o = new protoObject();
			o.card_index = index_and_card[i];
			o.card_id = index_and_card[i + 1];
			m.objects.Add(o);
		}
		return m;
	}

	static protoDuelist Duelist(long uid, int id_in_duel, string name)
	{
		protoDuelist d = new protoDuelist();
		d.duelist_id = uid;
		d.id_in_duel = id_in_duel;
		d.init_life = 30;
		d.card_num = 10;
		d.hero_id = 1;
		d.avatar = 1;
		d.skill_id = 11;
		d.duelist_type = 0;
		d.card_back = 1;
		d.username = name;
		return d;
	}

	// A blank placeholder object (an empty child of the placeholder prefab, copied), on which
	// GetComponent adds and fills what is asked for, as the missing prefabs would have carried it.
	static GameObject iBlank;

	static GameObject Blank(string name, Transform parent)
	{
		GameObject go = UnityEngine.Object.Instantiate(iBlank) as GameObject;
		go.name = name;
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	// The placeholders leave array fields empty; the prefabs had their entries. Each array of
	// objects gets count placeholder children; the game's own components met on the way, depth
	// levels down, get theirs too.
	static void FillArrays(Component c, int count, int depth)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (!f.FieldType.IsArray)
			{
				Component sub = f.GetValue(c) as Component;
				if (depth > 0 && sub != null && !(sub is MatchUIMain) && sub.GetType().Assembly == typeof(MatchUIMain).Assembly)
				{
					FillArrays(sub, count, depth - 1);
				}
				continue;
			}
			Type t = f.FieldType.GetElementType();
			Array a = f.GetValue(c) as Array;
			if (a != null && a.Length > 0) continue;
			if (t == typeof(Material))
			{
				Material[] m = new Material[count];
				for (int i = 0; i < count; i++) m[i] = new Material((Shader)null);
				f.SetValue(c, m);
			}
			else if (t == typeof(AnimationCurve))
			{
				AnimationCurve[] curves = new AnimationCurve[count];
				for (int i = 0; i < count; i++) curves[i] = new AnimationCurve();
				f.SetValue(c, curves);
			}
			else if (t == typeof(GameObject) || t == typeof(Transform) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
			{
				Array items = Array.CreateInstance(t, count);
				for (int i = 0; i < count; i++)
				{
					// Plain objects where only the object is used: a placeholder's GetComponent would
					// add a card to every child a grid looks through.
					GameObject go;
					if (t == typeof(GameObject) || t == typeof(Transform))
					{
						go = new GameObject(f.Name + i);
						go.transform.parent = c.transform;
					}
					else
					{
						go = Blank(f.Name + i, c.transform);
					}
					go.transform.localPosition = new Vector3(i * 100f, 0f, 0f);
					if (t == typeof(GameObject)) items.SetValue(go, i);
					else if (t == typeof(Transform)) items.SetValue(go.transform, i);
					else
					{
						Component sub = go.GetComponent(t);
						items.SetValue(sub, i);
						if (depth > 0) FillArrays(sub, count, depth - 1);
					}
				}
				f.SetValue(c, items);
			}
		}
	}

	static void LoadTable(Action<ByteReader> loader, string name)
	{
		loader(new ByteReader(Resources.Load<TextAsset>("Csv/" + name)));
	}

	[Fact]
	public void ScriptedMatchLeavesEngineAndScreenInTheStateThePacketsDescribe()
	{
		EngineHost.Reset();
		GuildUI.shownedUI = false;
		LoadTable(GameLoader.Instance().LoadResGameCards, "Cards");
		LoadTable(GameLoader.Instance().LoadResGameSkills, "Skills");

		// The scene: controller, camera, UI root, the console screens, and the match screen.
		GameObject battle = Resources.Load<GameObject>("Prefabs/G_Battle");
		Assert.NotNull(battle);
		iBlank = battle.GetComponent<MatchUIMain>().middleUI;
		GameObject ctl = new GameObject("Controller");
		ctl.SetActive(false);
		MatchHost host = ctl.AddComponent<MatchHost>();
		host.resourceManager = ctl.AddComponent<ResourceManager>();
		host.resourceManager.Init();
		MusicController.Init(ctl.AddComponent<MusicController>());
		host.mainCam = new GameObject("Camera").AddComponent<Camera>();
		host.uiRoot = new GameObject("UIRoot");
		GameObject[] consoles = new GameObject[] { new GameObject("Console"), Blank("Load", null), new GameObject("InfoBar") };
		consoles[1].GetComponent<LoadUI>();

		GameObject ui = UnityEngine.Object.Instantiate(battle) as GameObject;
		ui.SetActive(false);
		MatchUIMain main = ui.GetComponent<MatchUIMain>();
		FillArrays(main, 10, 2);
		MatchUICard cardTemplate = main.cardPrefab.GetComponent<MatchUICard>();
		FillArrays(cardTemplate, 10, 1);
		main.cardPrefab.SetActive(false);

		host.Prepare(consoles, ui);
		ctl.SetActive(true);

		using (ScriptedMatchServer server = new ScriptedMatchServer())
		{
			// SS_PVP's answer hands over the match server and session.
			host.OnPvpPreEnd("127.0.0.1", server.Port, "match-session");
			BaseMatchEngine engine = host.Engine;
			Assert.IsType<NetMatchPEngine>(engine);
			server.Accept();

			Message enter = NextPacket(server);
			Assert.Equal(CM_ENTER.opCode, enter.cmd);
			Assert.Equal(UID, enter.uid);
			Assert.Equal("match-session", enter.session);

			server.Send(Msg(SM_ENTER.opCode));
			Message duel = Msg(SM_DUELSTART.opCode);
			duel.duelists.Add(Duelist(UID, 0, "Me"));
			duel.duelists.Add(Duelist(OPP_UID, 1, "Opp"));
			server.Send(duel);
			// A length prefix split across two reads.
			server.Send(Ints(SM_PHASE.opCode, 0), 1);
			server.Send(Draw(0, 1, 101, 2, 102, 3, 103));
			server.Send(Draw(1, 4, 0, 5, 0, 6, 0));
			RunFor(4f);

			Assert.True(ui.activeSelf);
			Assert.Same(main, engine.iUIMatch);
			Assert.Equal(2, engine.iPlayers.Length);
			Assert.Equal(0, engine.iPlayerId);
			Assert.Equal(3, engine.iPlayers[0].playerHands.Count);
			Assert.Equal(7, engine.iPlayers[0].playerDecks.Count);
			Assert.Equal(3, engine.iPlayers[1].playerHands.Count);
			Assert.Equal(102, engine.iCardMap[2].cBase.id);
			Assert.Equal("Me", main.uiPlayer[0].lblName.text);
			Assert.Equal("Opp", engine.iPlayers[1].playerName);
			Assert.Equal("Opp", main.uiPlayer[1].lblName.text);
			Assert.Equal("30", main.uiPlayer[0].lblHP.lblValue.text);
			Assert.True(main.redrawPanelUI.activeSelf);

			// The player keeps the opening hand.
			main.OnBtnRedrawConfirm();
			Assert.Equal(CM_REDRAWCONFIRM.opCode, NextPacket(server).cmd);

			// The player's first turn: 1 mana, one card drawn, the act phase.
			server.Send(Ints(SM_PHASE.opCode, 1));
			server.Send(Ints(SM_TURNSTART.opCode, 0));
			server.Send(Ints(SM_MANA.opCode, 0, 1, 1));
			server.Send(Ints(SM_PHASE.opCode, 2));
			server.Send(Ints(SM_DECKTOHANDS.opCode, 0, 7, 104));
			server.Send(Ints(SM_PHASE.opCode, 3));
			RunFor(10f);

			Assert.Equal(BaseMatchEngine.MATCH_STATE_TURNACT, BaseMatchEngine.iMatchState);
			Assert.Equal(0, engine.iCurrentPlayer);
			Assert.Equal(4, engine.iPlayers[0].playerHands.Count);
			Assert.Equal(1, engine.iPlayers[0].playerMp);
			Assert.Equal("1", main.uiPlayer[0].lblMP.lblValue.text);
			Assert.True(main.btnEndTurn.isEnabled);
			// Only the 1-mana card can be played (command state 2 marks it).
			Assert.Equal(COMMAND.CHECK.Card, main.GetUICard(1).GetCommandState());
			Assert.NotEqual(COMMAND.CHECK.Card, main.GetUICard(3).GetCommandState());
			Assert.NotEqual(COMMAND.CHECK.Card, main.GetUICard(7).GetCommandState());

			// The player drags card 1 onto the board.
			main.OnSelectedDragStart(1, Vector3.zero, Vector3.zero);
			main.OnDragOverTarget(main.uiMainSelect);
			main.OnSelectedDragEnd(1);
			Message cast = NextPacket(server);
			Assert.Equal(CM_CASTCARD.opCode, cast.cmd);
			Assert.Equal(UID, cast.uid);
			Assert.Equal(1, cast.p_int_1);
			Assert.Equal(PLAYER_ZONE, cast.p_int_2);
			Assert.Equal(1, engine.iCastState);

			Message cardCast = Ints(SM_CASTCARD.opCode, 0, 1, 101);
			cardCast.uid = UID;
			server.Send(cardCast);
			server.Send(Ints(SM_MANA.opCode, 0, 1, 0));
			server.Send(Ints(SM_SUMMONCREATURE.opCode, 0, 1, 0));
			server.Send(Ints(SM_CREATURESTATE.opCode, 1, 1, 2, 2, 0));
			RunFor(5f);

			Assert.Equal(0, engine.iCastState);
			Assert.Equal(3, engine.iPlayers[0].playerHands.Count);
			Assert.Single(engine.iPlayers[0].playerCreaters);
			Assert.Equal(1, engine.iPlayers[0].playerCreaters[0].matchId);
			Assert.Equal(2, engine.iPlayers[0].playerCreaters[0].hp);
			Assert.Equal(0, engine.iPlayers[0].playerMp);
			Assert.Equal("0", main.uiPlayer[0].lblMP.lblValue.text);

			main.OnBtnEndTurn();
			Assert.Equal(CM_ENDTURN.opCode, NextPacket(server).cmd);
			Assert.False(main.btnEndTurn.isEnabled);

			// The opponent concedes at once: the player wins.
			server.Send(Ints(SM_ENDTURN.opCode, 0));
			server.Send(Ints(SM_PHASE.opCode, 4));
			Message over = Ints(SM_GAMEOVER.opCode, 1);
			over.p_ll_1 = UID;
			over.p_ll_2 = OPP_UID;
			over.session = "lobby-session";
			server.Send(over);
			RunFor(2f);

			Assert.Equal(BaseMatchEngine.MATCH_STATE_GAMEEND, BaseMatchEngine.iMatchState);
			Assert.Equal(1, host.lastMatch.winState);
			Assert.Equal("lobby-session", host.session);
			Assert.True(main.uiPlayer[1].dieFlag.activeSelf);
			Assert.False(main.uiPlayer[0].dieFlag.activeSelf);
			// When the death animation ends the result screen is asked for.
			RunFor(3f);
			Assert.Equal(BaseGameEngine.UI_SET.UI_MATCHRESULT, host.iCurrentUI);

			// Nothing but the player's own moves went to the server.
			Assert.Empty(server.Received);
		}
		EngineHost.Reset();
	}
}
