// Stand-in for the game's servers, which can't be had: the HTTP front (server list, config CSVs,
// resource bundles, gift codes), the login server, the game (lobby) server and the match server.
// It keeps everything in memory and answers each client packet from the request and what it
// stored. It is no rules engine: a duel uses the card stats of Csv/Cards.
//
//   dotnet run --project stubs/GameServer -- <port> [resources folder]
//
// listens on 127.0.0.1 only: HTTP on <port>, login on <port>+1, game on <port>+2, match on
// <port>+3. Settings: GAME_RESOURCES (the Resources folder), GAME_GIFT_CODES
// (`CODE:type,sub,amount|...;CODE2:...`), GAME_MATCH_WAIT (seconds a PvP seat waits for a second
// player before it gets the plain opponent), GAME_EXTRA_BUNDLES (how many extra resource bundles
// Android/Resources lists, which makes the game offer its extra download; default none), GAME_PLAIN_LIFE
// (hit points of the plain opponent's hero; default 30).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using message;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.WriteLine("usage: GameServer <port> [resources folder]");
				return 1;
			}
			string res = args.Length > 1 ? args[1] : null;
			StandInServer server = StandInServer.Start(port, res);
			Console.WriteLine("Stand-in server on 127.0.0.1: http " + port + ", login " + (port + 1) + ", game " + (port + 2) + ", match " + (port + 3));
			Console.WriteLine("Resources: " + server.ResourcesDir + " (" + server.Data.Cards.Count + " cards). Ctrl+C stops.");
			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				done.Set();
			};
			done.WaitOne();
			server.Stop();
			return 0;
		}
	}

	public partial class StandInServer
	{
		public const string HOST = "127.0.0.1";

		public int Port;
		public string ResourcesDir;
		public Tables Data;
		/// <summary>Seconds a bar fight, ladder or PvP seat waits for a second player; then a plain opponent.</summary>
		public double MatchWaitSeconds = 20;
		/// <summary>Seconds a friend-challenge seat waits for the challenged friend.</summary>
		public double ChallengeWaitSeconds = 60;
		/// <summary>Hit points of a plain opponent's hero (a player's hero has 30).</summary>
		public int PlainLife = 30;
		public int StartMoney = 1000;
		public int StartGold = 100;
		public List<string[]> Notices = new List<string[]>();
		public List<string> Broadcasts = new List<string>();
		/// <summary>What CS_DOWNLOADPACKAGE grants (Csv/Rewards `download`) and the first bind of a third-party account (`bind`).</summary>
		public List<Reward> DownloadRewards = new List<Reward>();
		public List<Reward> BindRewards = new List<Reward>();
		/// <summary>Resource bundles beyond the built-in five that Android/Resources lists (the extra package the game offers).</summary>
		public int ExtraBundles;

		private object iLock = new object();
		private Random iRandom = new Random();
		private long iNextUid = 10001;
		private long iNextMail = 1;
		private int iNextAttraction = 1;
		private Dictionary<long, Player> iPlayers = new Dictionary<long, Player>();
		private Dictionary<string, Account> iAccounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<string, Account> iDevices = new Dictionary<string, Account>();
		private Dictionary<string, string> iGiftCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private List<TcpListener> iListeners = new List<TcpListener>();
		private List<Link> iLinks = new List<Link>();
		private bool iStopped;

		public static StandInServer Start(int port, string resourcesDir)
		{
			StandInServer s = new StandInServer();
			s.Port = port;
			s.ResourcesDir = resourcesDir ?? FindResources();
			s.Data = Tables.Load(s.ResourcesDir);
			s.Data.Rewards.TryGetValue("download", out s.DownloadRewards);
			s.Data.Rewards.TryGetValue("bind", out s.BindRewards);
			s.DownloadRewards = s.DownloadRewards ?? new List<Reward>();
			s.BindRewards = s.BindRewards ?? new List<Reward>();
			s.Notices.Add(new string[] { "Welcome", "The stand-in server keeps everything in memory until it stops." });
			s.Broadcasts.Add("Welcome to the stand-in server.");
			s.ReadGiftCodes(Environment.GetEnvironmentVariable("GAME_GIFT_CODES"));
			double wait;
			if (double.TryParse(Environment.GetEnvironmentVariable("GAME_MATCH_WAIT"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wait))
			{
				s.MatchWaitSeconds = wait;
			}
			int.TryParse(Environment.GetEnvironmentVariable("GAME_EXTRA_BUNDLES"), out s.ExtraBundles);
			int life;
			if (int.TryParse(Environment.GetEnvironmentVariable("GAME_PLAIN_LIFE"), out life) && life > 0)
			{
				s.PlainLife = life;
			}
			s.StartWeb();
			s.iListeners.Add(Link.Listen(port + 1, "login", s.iLock, s.OnLoginMessage, s.OnLinkClosed, s.OnLinkOpened));
			s.iListeners.Add(Link.Listen(port + 2, "game", s.iLock, s.OnGameMessage, s.OnLinkClosed, s.OnLinkOpened));
			s.iListeners.Add(Link.Listen(port + 3, "match", s.iLock, s.OnMatchMessage, s.OnLinkClosed, s.OnLinkOpened));
			Thread ticker = new Thread(s.Tick);
			ticker.IsBackground = true;
			ticker.Name = "stand-in ticker";
			ticker.Start();
			return s;
		}

		public void Stop()
		{
			lock (iLock)
			{
				iStopped = true;
			}
			StopWeb();
			for (int i = 0; i < iListeners.Count; i++)
			{
				iListeners[i].Stop();
			}
			List<Link> links;
			lock (iLock)
			{
				links = new List<Link>(iLinks);
			}
			for (int i = 0; i < links.Count; i++)
			{
				links[i].Close();
			}
		}

		/// <summary>Hold this while reading stored state from another thread.</summary>
		public object SyncRoot
		{
			get { return iLock; }
		}

		/// <summary>Makes the deals and shuffles repeatable from here on (the same seed, the same decks and draws).</summary>
		public void Seed(int seed)
		{
			lock (iLock)
			{
				iRandom = new Random(seed);
			}
		}

		public Player FindPlayer(long uid)
		{
			lock (iLock)
			{
				Player p;
				iPlayers.TryGetValue(uid, out p);
				return p;
			}
		}

		/// <summary>By login name: a named account, a third-party `id@suffix` account or a device id.</summary>
		public Player FindPlayerByAccount(string name)
		{
			lock (iLock)
			{
				Account a = FindAccount(name);
				return a == null ? null : FindPlayer(a.Uid);
			}
		}

		public List<Player> AllPlayers()
		{
			lock (iLock)
			{
				return new List<Player>(iPlayers.Values);
			}
		}

		public List<Account> AllAccounts()
		{
			lock (iLock)
			{
				List<Account> list = new List<Account>(iAccounts.Values);
				list.AddRange(iDevices.Values);
				return list;
			}
		}

		/// <summary>A gift code redeemable once per player; rewards as `type,subtype,amount|...`.</summary>
		public void SetGiftCode(string code, string rewards)
		{
			lock (iLock)
			{
				iGiftCodes[code.Trim()] = rewards;
			}
		}

		/// <summary>`CODE:rewards;CODE2:rewards` (the GAME_GIFT_CODES setting).</summary>
		public void ReadGiftCodes(string setting)
		{
			if (string.IsNullOrEmpty(setting))
			{
				return;
			}
			string[] items = setting.Split(';');
			for (int i = 0; i < items.Length; i++)
			{
				int at = items[i].IndexOf(':');
				if (at > 0)
				{
					SetGiftCode(items[i].Substring(0, at), items[i].Substring(at + 1));
				}
			}
		}

		private static string FindResources()
		{
			string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
			if (!string.IsNullOrEmpty(env))
			{
				return env;
			}
			string[] starts = { Directory.GetCurrentDirectory(), AppContext.BaseDirectory };
			for (int i = 0; i < starts.Length; i++)
			{
				DirectoryInfo d = new DirectoryInfo(starts[i]);
				while (d != null)
				{
					string p = Path.Combine(d.FullName, "Resources");
					if (Directory.Exists(p))
					{
						return p;
					}
					d = d.Parent;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}

		private void OnLinkOpened(Link link)
		{
			lock (iLock)
			{
				if (iStopped)
				{
					link.Close();
					return;
				}
				iLinks.Add(link);
			}
		}

		private void OnLinkClosed(Link link)
		{
			iLinks.Remove(link);
			if (link.Kind == "game")
			{
				OnLobbyClosed(link);
			}
			else if (link.Kind == "match")
			{
				OnMatchClosed(link);
			}
		}

		private void Tick()
		{
			while (true)
			{
				Thread.Sleep(100);
				lock (iLock)
				{
					if (iStopped)
					{
						return;
					}
					try
					{
						TickArena();
					}
					catch (Exception e)
					{
						Console.WriteLine("[match] " + e);
					}
				}
			}
		}

		// ---- accounts and players ----

		private Account FindAccount(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Account a;
			if (iAccounts.TryGetValue(name, out a))
			{
				return a;
			}
			if (iDevices.TryGetValue(name, out a))
			{
				return a;
			}
			return null;
		}

		private string NewSession()
		{
			return Guid.NewGuid().ToString("N");
		}

		private static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>A new player: no nick, guide steps 0, a starter collection with one dealt 40-card deck, gold, money, a welcome mail.</summary>
		private Player NewPlayer()
		{
			Player p = new Player();
			p.Uid = iNextUid++;
			p.Created = Now();
			p.Money = StartMoney;
			p.Gold = StartGold;
			p.Ticket = 5;
			for (int i = 0; i < p.Resources.Length; i++)
			{
				p.Resources[i] = 100;
			}
			p.Packs[0] = 2;
			p.CardBacks.Add(1);
			p.CardBack = 1;
			if (Data.Heroes.Count == 0)
			{
				HeroState h = new HeroState();
				h.Id = 1;
				h.Skills.Add(1);
				p.Heroes.Add(h);
			}
			for (int i = 0; i < Data.Heroes.Count; i++)
			{
				HeroState h = new HeroState();
				h.Id = Data.Heroes[i].Id;
				UnlockSkills(h);
				if (h.Skills.Count == 0)
				{
					h.Skills.Add(1);
				}
				p.Heroes.Add(h);
			}
			p.Hero = p.Heroes[0].Id;
			int slots = Data.DeckSlots(0);
			for (int i = 0; i < slots; i++)
			{
				PlayerDeck d = new PlayerDeck();
				d.Id = i;
				p.Decks.Add(d);
			}
			DealStarter(p, p.Decks[0]);
			for (int i = 0; i < Data.Events.Count; i++)
			{
				Progress g = new Progress();
				g.Id = Data.Events[i].Id;
				p.Events.Add(g);
			}
			for (int i = 0; i < Data.Quests.Count; i++)
			{
				Progress g = new Progress();
				g.Id = Data.Quests[i].Id;
				p.Quests.Add(g);
			}
			PrizeMail mail = new PrizeMail();
			mail.Id = iNextMail++;
			mail.Type = 1;
			mail.SubType = 1;
			mail.Title = "Welcome";
			mail.Body = "A gift to start with: money and a card pack.";
			mail.Time = p.Created;
			mail.Items.Add(new Reward(4, 0, 200));
			mail.Items.Add(new Reward(8, 1, 1));
			p.Mails.Add(mail);
			mail = new PrizeMail();
			mail.Id = iNextMail++;
			mail.Type = 1;
			mail.SubType = 2;
			mail.Title = "First steps";
			mail.Body = "Gold and a ticket for the shop and the instance stages.";
			mail.Time = p.Created;
			mail.Items.Add(new Reward(6, 0, 20));
			mail.Items.Add(new Reward(12, 0, 1));
			p.Mails.Add(mail);
			iPlayers[p.Uid] = p;
			return p;
		}

		/// <summary>A hero's n-th skill (Csv/Heroes) opens at hero level 1 + 2n, as the skill texts say.</summary>
		private void UnlockSkills(HeroState h)
		{
			HeroRow row = Data.Hero(h.Id);
			for (int i = 0; row != null && i < row.Skills.Count; i++)
			{
				if (h.Level >= 1 + 2 * i && !h.Skills.Contains(row.Skills[i]))
				{
					h.Skills.Add(row.Skills[i]);
				}
			}
		}

		/// <summary>
		/// Deals a 40-card deck from Csv/Cards, creatures and common cards first, each card at most its
		/// limit, and puts the dealt cards plus one copy of other common cards into the collection.
		/// </summary>
		private void DealStarter(Player p, PlayerDeck deck)
		{
			List<CardRow> pool = new List<CardRow>();
			List<int> keys = new List<int>();
			for (int i = 0; i < Data.Cards.Count; i++)
			{
				CardRow c = Data.Cards[i];
				if (!c.Collectible || !c.FitsHero(p.Hero))
				{
					continue;
				}
				pool.Add(c);
				keys.Add((c.BaseType == 0 ? 0 : 1) * 100000 + c.Quality * 10000 + iRandom.Next(10000));
			}
			CardRow[] sorted = pool.ToArray();
			Array.Sort(keys.ToArray(), sorted);
			int max = 0;
			for (int i = 0; i < sorted.Length; i++)
			{
				max = Math.Max(max, sorted[i].Limit);
			}
			for (int copy = 1; copy <= max && deck.Cards.Count < 40; copy++)
			{
				for (int i = 0; i < sorted.Length && deck.Cards.Count < 40; i++)
				{
					if (copy <= sorted[i].Limit)
					{
						deck.Cards.Add(sorted[i].Id);
					}
				}
			}
			deck.Cards.Sort();
			deck.Hero = p.Hero;
			deck.Name = "Starter";
			deck.Empty = false;
			deck.Available = deck.Cards.Count == 40 ? 0 : 3;
			for (int i = 0; i < deck.Cards.Count; i++)
			{
				p.AddCard(deck.Cards[i], 1);
			}
			for (int i = 0; i < sorted.Length; i++)
			{
				if (sorted[i].Quality <= 1 && p.CardCount(sorted[i].Id) == 0)
				{
					p.AddCard(sorted[i].Id, 1);
				}
			}
		}

		/// <summary>Applies one reward to the stored player.</summary>
		private void Grant(Player p, Reward r)
		{
			switch (r.Type)
			{
				case 1:
					if (r.SubType >= 1 && r.SubType <= p.Resources.Length)
					{
						p.Resources[r.SubType - 1] += r.Amount;
					}
					break;
				case 3:
					p.AddCard(r.SubType, r.Amount);
					break;
				case 4:
					p.Money += r.Amount;
					break;
				case 5:
					p.VipExp += r.Amount;
					break;
				case 6:
					p.Gold += r.Amount;
					break;
				case 8:
					if (r.SubType >= 1 && r.SubType <= p.Packs.Length)
					{
						p.Packs[r.SubType - 1] += r.Amount;
					}
					break;
				case 10:
					for (int i = 0; i < Math.Max(1, r.Amount); i++)
					{
						PlayerDeck d = new PlayerDeck();
						d.Id = p.Decks.Count;
						d.Name = "";
						p.Decks.Add(d);
					}
					break;
				case 11:
					if (!p.CardBacks.Contains(r.SubType))
					{
						p.CardBacks.Add(r.SubType);
					}
					break;
				case 12:
					p.Ticket += r.Amount;
					break;
			}
		}

		private void Grant(Player p, List<Reward> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				Grant(p, list[i]);
			}
		}

		/// <summary>Whether the player holds what a reward list asks for (resources, cards, money, gold).</summary>
		private bool Holds(Player p, List<Reward> need)
		{
			for (int i = 0; i < need.Count; i++)
			{
				Reward r = need[i];
				int count = 0;
				for (int j = 0; j < need.Count; j++)
				{
					if (need[j].Type == r.Type && need[j].SubType == r.SubType)
					{
						count += need[j].Amount;
					}
				}
				long have;
				switch (r.Type)
				{
					case 1:
						have = r.SubType >= 1 && r.SubType <= p.Resources.Length ? p.Resources[r.SubType - 1] : 0;
						break;
					case 3:
						have = p.CardCount(r.SubType);
						break;
					case 4:
						have = p.Money;
						break;
					case 6:
						have = p.Gold;
						break;
					case 8:
						have = r.SubType >= 1 && r.SubType <= p.Packs.Length ? p.Packs[r.SubType - 1] : 0;
						break;
					case 12:
						have = p.Ticket;
						break;
					default:
						have = 0;
						break;
				}
				if (have < count)
				{
					return false;
				}
			}
			return true;
		}

		private static protoItem Item(Reward r)
		{
			protoItem it = new protoItem();
			it.reward_type = r.Type;
			it.reward_subtype = r.SubType;
			it.reward_amount = r.Amount;
			return it;
		}

		private static void AddItems(List<protoItem> to, List<Reward> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				to.Add(Item(list[i]));
			}
		}

		private static Message Msg(int cmd)
		{
			Message m = new Message();
			m.cmd = cmd;
			return m;
		}

		private static Message Msg(int cmd, int succ)
		{
			Message m = new Message();
			m.cmd = cmd;
			m.succ = succ;
			return m;
		}

		/// <summary>Cmds the match link also accepts, so such pushes reach a player in a duel.</summary>
		private static bool MatchLinkTakes(int cmd)
		{
			return cmd == 1025 || cmd == 1033 || cmd == 1057 || cmd == 1069 || cmd == 1072;
		}

		/// <summary>Sends to the player's open lobby connection, or to the match connection where that link takes the cmd.</summary>
		private void Push(Player p, Message m)
		{
			if (p == null)
			{
				return;
			}
			if (p.Lobby != null && !p.Lobby.IsClosed)
			{
				p.Lobby.Send(m);
			}
			else if (p.MatchLink != null && !p.MatchLink.IsClosed && MatchLinkTakes(m.cmd))
			{
				p.MatchLink.Send(m);
			}
		}
	}
}
