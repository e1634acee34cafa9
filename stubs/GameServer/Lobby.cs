/*
 * Dispatches game-server messages by cmd. Cmd 1051 only binds the connection to a player. Every
 * other cmd first needs a known uid with a matching session, else it is answered with ERR_SESSION;
 * an unbound connection is then bound. A handler then reads or changes the stored Player and
 * answers through Msg with the same cmd and 0 or an ERR_ constant, and changes that concern
 * another player reach them through Push. Friends with a status above 0 get this player's status
 * on binding, on closing and on friend-card changes. After a match, MoveGoals advances events and
 * daily quests through GoalMoves and grants the rewards of completed steps.
 */
using System;
using System.Collections.Generic;
using message;

namespace GameServer
{
	/// <summary>
	/// The game (lobby) server (port+2): every client packet, answered from
	/// the request and the stored player. Pushes go to the other player's open connection.
	/// </summary>
	public partial class StandInServer
	{
		public const int ERR_SESSION = 3001;
		public const int ERR_NICK = 3002;
		public const int ERR_DECK = 3003;
		public const int ERR_NO_PLAYER = 3004;
		public const int ERR_ALREADY_FRIENDS = 3005;
		public const int ERR_NO_APPLY = 3006;
		public const int ERR_NOT_FRIENDS = 3007;
		public const int ERR_OFFLINE = 3008;
		public const int ERR_NO_CHALLENGE = 3009;
		public const int ERR_NO_CARD = 3010;
		public const int ERR_NO_FORMULA = 3011;
		public const int ERR_MATERIALS = 3012;
		public const int ERR_NO_MERCHANDISE = 3013;
		public const int ERR_GOLD = 3014;
		public const int ERR_MONEY = 3015;
		public const int ERR_REAL_MONEY = 3016;
		public const int ERR_TEST_CHARGE = 3017;
		public const int ERR_NO_PACK = 3018;
		public const int ERR_NO_MAIL = 3019;
		public const int ERR_NO_CARD_BACK = 3020;
		public const int ERR_FRIEND_POINTS = 3021;
		public const int ERR_NOT_ASSIST = 3022;
		public const int ERR_NO_STORY = 3023;
		public const int ERR_TICKET = 3024;
		public const int ERR_NO_BREAK = 3025;
		public const int ERR_CLAIMED = 3026;
		public const int ERR_IN_MATCH = 3027;
		public const int ERR_FRIEND_IN_MATCH = 3029;
		public const int ERR_SELF = 3030;
		// The activity a status answer carries, as FriendItemUI lists them: 5 is "BATTLE".
		public const int STATE_BATTLE = 5;

		private void OnGameMessage(Link link, Message m)
		{
			if (m.cmd == 1051)
			{
				Auth(link, m);
				return;
			}
			Player p;
			iPlayers.TryGetValue(m.uid, out p);
			if (p == null || p.Session != m.session)
			{
				link.Send(Msg(m.cmd, ERR_SESSION));
				return;
			}
			if (link.Player == null)
			{
				BindLobby(link, p);
			}
			switch (m.cmd)
			{
				case 1039: link.Send(Msg(1039, 0)); break;
				case 1054: ReadBreakMatch(link, p); break;
				case 1055: GiveUpBreakMatch(link, p); break;
				case 1056: ContinueBreakMatch(link, p); break;
				case 1003: ReadUser(link, p); break;
				case 1004: ReadCards(link, p); break;
				case 1005: ReadDecks(link, p); break;
				case 1022: ReadFriends(link, p); break;
				case 1038: ReadFriendMessages(link, p); break;
				case 1019: ReadFriendApplies(link, p); break;
				case 1046: ReadTownHall(link, p); break;
				case 1008: LoadMission(link, p, m); break;
				case 1068: LoadSpecialMission(link, p); break;
				case 1058: ReadEvents(link, p); break;
				case 1071: ReadQuests(link, p); break;
				case 1052: ReloadHero(link, p); break;
				case 1007: SaveDeck(link, p, m); break;
				case 1048: NewUser(link, p, m); break;
				case 1045: SaveSteps(p, m); break;
				case 1064: SaveSteps(p, m); link.Send(Msg(1064, 0)); break;
				case 1006:
				case 1010:
				case 1011:
				case 1070:
				case 1029:
				case 1043:
				case 1016:
				case 1017: MatchRequest(link, p, m); break;
				case 1030: Challenge(link, p, m); break;
				case 1032: ChallengeAccept(link, p, m); break;
				case 1034: ChallengeExit(link, p, m); break;
				case 1024: ReadOthers(link, p, m); break;
				case 1018: FriendAdd(link, p, m); break;
				case 1020: ApplyAccept(link, p, m); break;
				case 1021: ApplyRefuse(link, p, m); break;
				case 1023: FriendDelete(link, p, m); break;
				case 1026: FriendTalk(link, p, m); break;
				case 1027: FriendCardSet(link, p, m); break;
				case 1028: FriendCardGet(link, p); break;
				case 1047: TownHallReward(link, p, m); break;
				case 1049: SelectCardBack(link, p, m); break;
				case 1013: Compose(link, p, m); break;
				case 1012: Decompose(link, p, m); break;
				case 1035: Buy(link, p, m); break;
				case 1040: link.Send(Msg(1040, ERR_TEST_CHARGE)); break;
				case 1036: OpenCards(link, p, m); break;
				case 1014: link.Send(Msg(1014, 0)); break;
				case 1015: ReadLadderRank(link, p); break;
				case 1062: link.Send(Msg(1062, AccountBind(p, m.p_string_1, m.p_string_2, m.p_string_3, m.p_string_4, m.p_int_2))); break;
				case 1063: link.Send(Msg(1063, AccountRelease(m.p_string_1, m.p_string_2))); break;
				case 1059: DownloadPackage(link, p); break;
				case 1067: p.Attraction = m.p_int_1; break;
				case 1042: PlayerToPlayer(p, m); break;
				case 1065:
				case 1073:
					break;
				default:
					Console.WriteLine("[game] unknown cmd " + m.cmd);
					break;
			}
		}

		/// <summary>CS_AUTH (no reply): a valid uid and session bind this connection to the player.</summary>
		private void Auth(Link link, Message m)
		{
			Player p;
			iPlayers.TryGetValue(m.uid, out p);
			if (p == null || p.Session != m.session)
			{
				Console.WriteLine("[game] CS_AUTH with an unknown session for " + m.uid);
				return;
			}
			BindLobby(link, p);
		}

		private void BindLobby(Link link, Player p)
		{
			link.Player = p;
			p.Lobby = link;
			if (p.Duel != null && p.Duel.Ended)
			{
				p.Duel = null;
			}
			PushStatus(p);
		}

		private void OnLobbyClosed(Link link)
		{
			Player p = link.Player;
			if (p != null && p.Lobby == link)
			{
				p.Lobby = null;
				PushStatus(p);
			}
		}

		/// <summary>SS_UPDATEFRIENDSTATUS with this player's info to each friend online.</summary>
		private void PushStatus(Player p)
		{
			for (int i = 0; i < p.Friends.Count; i++)
			{
				Player f;
				if (iPlayers.TryGetValue(p.Friends[i], out f) && f.Status > 0)
				{
					Message m = Msg(1025, 0);
					m.friend_info.Add(FriendInfo(p, f));
					Push(f, m);
				}
			}
		}

		private protoFriendInfo FriendInfo(Player of, Player viewer)
		{
			protoFriendInfo f = new protoFriendInfo();
			f.uid = of.Uid;
			f.user_name = of.Name;
			f.avatar = of.Avatar;
			f.vip_level = Data.VipLevel(of.VipExp);
			f.status = of.Status;
			f.ladder_grade = of.Ladder.Grade;
			f.friend_card_id = of.FriendCard;
			f.friend_card_used = of.FriendCard != 0 && viewer != null && !viewer.FriendCardsUsedToday.Contains(of.Uid) ? 1 : 0;
			return f;
		}

		private protoFriendCardInfo FriendCardInfo(Player p)
		{
			protoFriendCardInfo f = new protoFriendCardInfo();
			f.card_id = p.FriendCard;
			f.card_point = p.FriendCardPoint;
			f.card_point_today = p.FriendCardPointToday;
			f.next_available_reset_time = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds();
			f.server_time_stamp = Now();
			return f;
		}

		private protoLadderInfo LadderInfo(Player p)
		{
			protoLadderInfo l = new protoLadderInfo();
			l.ladder_version = 1;
			l.ladder_grade = p.Ladder.Grade;
			l.ladder_level = p.Ladder.Level;
			l.cwins = p.Ladder.WinStreak;
			l.score = p.Ladder.Score;
			l.ladder_rank = LadderRank(p);
			return l;
		}

		/// <summary>Place among the players of the same grade by score (1 = best).</summary>
		private int LadderRank(Player p)
		{
			int rank = 1;
			foreach (Player o in iPlayers.Values)
			{
				if (o != p && o.Ladder.Grade == p.Ladder.Grade && (o.Ladder.Score > p.Ladder.Score || (o.Ladder.Score == p.Ladder.Score && o.Uid < p.Uid)))
				{
					rank++;
				}
			}
			return rank;
		}

		private protoHeroInfo HeroInfo(HeroState h)
		{
			protoHeroInfo i = new protoHeroInfo();
			i.hero_id = h.Id;
			i.hero_level = h.Level;
			i.hero_exp = h.Exp;
			i.win_count = h.Wins;
			i.lose_count = h.Losses;
			i.draw_count = h.Draws;
			i.skills.AddRange(h.Skills);
			return i;
		}

		/// <summary>Hero 0, the account's totals the profile shows: the wins and the highest hero level.</summary>
		private protoHeroInfo AccountHeroInfo(Player p)
		{
			protoHeroInfo i = new protoHeroInfo();
			i.hero_id = 0;
			i.win_count = p.Wins;
			for (int h = 0; h < p.Heroes.Count; h++)
			{
				i.hero_level = Math.Max(i.hero_level, p.Heroes[h].Level);
			}
			return i;
		}

		private void ReadUser(Link link, Player p)
		{
			Message r = Msg(1003, 0);
			r.uid = p.Uid;
			r.p_string_1 = p.Name;
			r.p_int_1 = p.Avatar;
			r.p_ll_1 = p.Money;
			r.p_ll_2 = p.Gold;
			r.instance_ticket = p.Ticket;
			r.p_int_2 = Data.VipLevel(p.VipExp);
			r.p_int_3 = p.VipExp;
			r.ladder_info = LadderInfo(p);
			r.card_backs.AddRange(p.CardBacks);
			r.selected_card_back = p.CardBack;
			for (int i = 0; i < p.Resources.Length; i++)
			{
				if (p.Resources[i] != 0)
				{
					r.reward.Add(Item(new Reward(1, i + 1, p.Resources[i])));
				}
			}
			for (int i = 0; i < p.Heroes.Count; i++)
			{
				r.hero_info.Add(HeroInfo(p.Heroes[i]));
			}
			r.hero_info.Add(AccountHeroInfo(p));
			for (int i = 0; i < p.Packs.Length; i++)
			{
				if (p.Packs[i] > 0)
				{
					r.citems.Add(Item(new Reward(8, i + 1, p.Packs[i])));
				}
			}
			r.guide_step_record.AddRange(p.Steps);
			r.friend_card_info = FriendCardInfo(p);
			protoLoginInfo login = new protoLoginInfo();
			login.total_login_days = p.LoginDays.Count;
			login.daily_login = 1;
			r.login_info = login;
			r.billing_n = iRandom.Next(1, 1000000);
			r.resource_pack_record = p.DownloadPackage;
			r.server_time_stamp = Now();
			link.Send(r);
		}

		private void ReadCards(Link link, Player p)
		{
			Message r = Msg(1004, 0);
			foreach (KeyValuePair<int, int> c in p.Cards)
			{
				protoCard pc = new protoCard();
				pc.card_id = c.Key;
				pc.card_num = c.Value;
				r.cards.Add(pc);
			}
			link.Send(r);
		}

		private void ReadDecks(Link link, Player p)
		{
			Message r = Msg(1005, 0);
			for (int i = 0; i < p.Decks.Count; i++)
			{
				PlayerDeck d = p.Decks[i];
				protoDeck pd = new protoDeck();
				pd.deck_id = d.Id;
				pd.deck_name = d.Name ?? "";
				pd.hero_id = d.Hero;
				pd.deck_cards.AddRange(d.Cards);
				pd.empty = d.Empty ? 1 : 0;
				pd.available = d.Available;
				r.decks.Add(pd);
			}
			link.Send(r);
		}

		/// <summary>Saved as sent; available is 0 only for 40 owned cards within their limits and a hero.</summary>
		private void SaveDeck(Link link, Player p, Message m)
		{
			int id = m.p_int_1;
			if (id < 0 || id >= p.Decks.Count || m.decks.Count == 0)
			{
				Message e = Msg(1007, ERR_DECK);
				e.p_int_1 = id;
				link.Send(e);
				return;
			}
			protoDeck sent = m.decks[0];
			PlayerDeck d = p.Decks[id];
			d.Name = sent.deck_name ?? "";
			d.Hero = sent.hero_id;
			d.Cards = new List<int>(sent.deck_cards);
			d.Empty = d.Hero == 0 && d.Cards.Count == 0;
			d.Available = sent.available;
			if (d.Available == 0 && !DeckValid(p, d))
			{
				d.Available = 3;
			}
			Message r = Msg(1007, 0);
			r.p_int_1 = id;
			link.Send(r);
		}

		private bool DeckValid(Player p, PlayerDeck d)
		{
			if (d.Hero == 0 || d.Cards.Count != 40)
			{
				return false;
			}
			Dictionary<int, int> counts = new Dictionary<int, int>();
			for (int i = 0; i < d.Cards.Count; i++)
			{
				int n;
				counts.TryGetValue(d.Cards[i], out n);
				counts[d.Cards[i]] = n + 1;
			}
			foreach (KeyValuePair<int, int> c in counts)
			{
				CardRow row = Data.Card(c.Key);
				if (c.Value > p.CardCount(c.Key) || (row != null && c.Value > row.Limit))
				{
					return false;
				}
			}
			return true;
		}

		private void NewUser(Link link, Player p, Message m)
		{
			string nick = (m.p_string_1 ?? "").Trim();
			bool taken = false;
			foreach (Player o in iPlayers.Values)
			{
				if (o != p && string.Equals(o.Name, nick, StringComparison.OrdinalIgnoreCase))
				{
					taken = true;
				}
			}
			if (nick.Length == 0 || taken)
			{
				link.Send(Msg(1048, ERR_NICK));
				return;
			}
			p.Name = nick;
			p.Avatar = m.p_int_2;
			if (p.FindHero(m.p_int_1) != null)
			{
				p.Hero = m.p_int_1;
			}
			SaveSteps(p, m);
			link.Send(Msg(1048, 0));
		}

		private void SaveSteps(Player p, Message m)
		{
			for (int i = 0; i < p.Steps.Length && i < m.guide_step_record.Count; i++)
			{
				p.Steps[i] = m.guide_step_record[i];
			}
		}

		private void ReloadHero(Link link, Player p)
		{
			Message r = Msg(1052, 0);
			for (int i = 0; i < p.Heroes.Count; i++)
			{
				r.hero_info.Add(HeroInfo(p.Heroes[i]));
			}
			r.hero_info.Add(AccountHeroInfo(p));
			link.Send(r);
		}

		private void ReadLadderRank(Link link, Player p)
		{
			Message r = Msg(1015, 0);
			r.p_int_3 = LadderRank(p);
			link.Send(r);
		}

		// ---- friends ----

		private void ReadFriends(Link link, Player p)
		{
			Message r = Msg(1022, 0);
			for (int i = 0; i < p.Friends.Count; i++)
			{
				Player f;
				if (iPlayers.TryGetValue(p.Friends[i], out f))
				{
					r.friend_info.Add(FriendInfo(f, p));
				}
			}
			link.Send(r);
		}

		private void ReadFriendApplies(Link link, Player p)
		{
			Message r = Msg(1019, 0);
			for (int i = 0; i < p.Applies.Count; i++)
			{
				Player f;
				if (iPlayers.TryGetValue(p.Applies[i].From, out f))
				{
					r.friend_apply.Add(ApplyInfo(f, p.Applies[i].Time));
				}
			}
			link.Send(r);
		}

		private static protoFriendApply ApplyInfo(Player from, long time)
		{
			protoFriendApply a = new protoFriendApply();
			a.uid = from.Uid;
			a.user_name = from.Name;
			a.avatar = from.Avatar;
			a.apply_time = time;
			return a;
		}

		/// <summary>Messages that arrived while the player was away; each is delivered once.</summary>
		private void ReadFriendMessages(Link link, Player p)
		{
			Message r = Msg(1038, 0);
			for (int i = 0; i < p.PendingMessages.Count; i++)
			{
				protoMessage pm = new protoMessage();
				pm.uid = p.PendingMessages[i].From;
				pm.body = p.PendingMessages[i].Body;
				pm.received_time = p.PendingMessages[i].Time;
				r.messages.Add(pm);
			}
			p.PendingMessages.Clear();
			link.Send(r);
		}

		private void ReadOthers(Link link, Player p, Message m)
		{
			Player o;
			if (!iPlayers.TryGetValue(m.p_ll_1, out o))
			{
				link.Send(Msg(1024, ERR_NO_PLAYER));
				return;
			}
			Message r = Msg(1024, 0);
			r.friend_info.Add(FriendInfo(o, p));
			link.Send(r);
		}

		private void FriendAdd(Link link, Player p, Message m)
		{
			Player t;
			int err = 0;
			if (!iPlayers.TryGetValue(m.receiver, out t))
			{
				err = ERR_NO_PLAYER;
			}
			else if (t == p)
			{
				err = ERR_SELF;
			}
			else if (p.IsFriend(t.Uid))
			{
				err = ERR_ALREADY_FRIENDS;
			}
			else if (t.FindApply(p.Uid) != null)
			{
				err = ERR_NO_APPLY;
			}
			if (err != 0)
			{
				link.Send(Msg(1018, err));
				return;
			}
			FriendApply a = new FriendApply();
			a.From = p.Uid;
			a.Time = Now();
			t.Applies.Add(a);
			link.Send(FriendMsg(1018, p.Uid, p.Uid, t.Uid));
			Message push = FriendMsg(1018, t.Uid, p.Uid, t.Uid);
			push.friend_apply.Add(ApplyInfo(p, a.Time));
			Push(t, push);
		}

		private void ApplyAccept(Link link, Player p, Message m)
		{
			Player f;
			FriendApply a = p.FindApply(m.receiver);
			if (a == null || !iPlayers.TryGetValue(m.receiver, out f))
			{
				link.Send(Msg(1020, ERR_NO_APPLY));
				return;
			}
			p.Applies.Remove(a);
			FriendApply back = f.FindApply(p.Uid);
			if (back != null)
			{
				f.Applies.Remove(back);
			}
			if (!p.IsFriend(f.Uid))
			{
				p.Friends.Add(f.Uid);
			}
			if (!f.IsFriend(p.Uid))
			{
				f.Friends.Add(p.Uid);
			}
			Message r = Msg(1020, 0);
			r.uid = p.Uid;
			r.receiver = f.Uid;
			link.Send(r);
			Message mine = Msg(1025, 0);
			mine.friend_info.Add(FriendInfo(f, p));
			link.Send(mine);
			Message theirs = Msg(1025, 0);
			theirs.friend_info.Add(FriendInfo(p, f));
			Push(f, theirs);
		}

		private void ApplyRefuse(Link link, Player p, Message m)
		{
			FriendApply a = p.FindApply(m.p_ll_1);
			if (a == null)
			{
				link.Send(Msg(1021, ERR_NO_APPLY));
				return;
			}
			p.Applies.Remove(a);
			Message r = Msg(1021, 0);
			r.uid = p.Uid;
			r.p_ll_1 = m.p_ll_1;
			link.Send(r);
		}

		private void FriendDelete(Link link, Player p, Message m)
		{
			Player f;
			if (!p.IsFriend(m.receiver) || !iPlayers.TryGetValue(m.receiver, out f))
			{
				link.Send(Msg(1023, ERR_NOT_FRIENDS));
				return;
			}
			p.Friends.Remove(f.Uid);
			f.Friends.Remove(p.Uid);
			link.Send(FriendMsg(1023, p.Uid, p.Uid, f.Uid));
			Push(f, FriendMsg(1023, f.Uid, p.Uid, f.Uid));
		}

		/// <summary>Pushed to the friend when online, else kept for their next CS_READFRIENDMESSAGE; echoed to the sender,
		/// whose chat shows its own line from that echo (FriendUI.ViewTalk adds none itself).</summary>
		private void FriendTalk(Link link, Player p, Message m)
		{
			Player f;
			if (!p.IsFriend(m.receiver) || !iPlayers.TryGetValue(m.receiver, out f))
			{
				return;
			}
			FriendMessage fm = new FriendMessage();
			fm.From = p.Uid;
			fm.To = f.Uid;
			fm.Name = string.IsNullOrEmpty(m.p_string_2) ? p.Name : m.p_string_2;
			fm.Body = m.p_string_1;
			fm.Time = Now();
			f.Messages.Add(fm);
			Message push = FriendMsg(1026, f.Uid, p.Uid, f.Uid);
			push.p_string_1 = fm.Body;
			push.p_string_2 = fm.Name;
			push.p_ll_1 = fm.Time;
			if (f.Lobby != null && !f.Lobby.IsClosed)
			{
				f.Lobby.Send(push);
			}
			else
			{
				f.PendingMessages.Add(fm);
			}
			push.uid = p.Uid;
			link.Send(push);
		}

		/// <summary>CS_PLAYER2PLAYER: handed on to the friend in the lobby as SS_PLAYER2PLAYER from this player (request flag, screen); no reply.</summary>
		private void PlayerToPlayer(Player p, Message m)
		{
			Player f;
			if (!p.IsFriend(m.p_ll_1) || !iPlayers.TryGetValue(m.p_ll_1, out f))
			{
				return;
			}
			if (f.Duel != null && !f.Duel.Ended && m.p_int_2 == 1)
			{
				// His client closed its game link for the match: the answer (req 2) is his in-match state.
				Message r = Msg(1042, 0);
				r.uid = p.Uid;
				r.p_ll_1 = f.Uid;
				r.p_int_2 = 2;
				r.p_int_3 = STATE_BATTLE;
				Push(p, r);
				return;
			}
			if (f.Lobby == null || f.Lobby.IsClosed)
			{
				return;
			}
			Message push = Msg(1042, 0);
			push.uid = f.Uid;
			push.p_ll_1 = p.Uid;
			push.p_int_2 = m.p_int_2;
			push.p_int_3 = m.p_int_3;
			f.Lobby.Send(push);
		}

		private void FriendCardSet(Link link, Player p, Message m)
		{
			int card = m.p_int_1;
			if (p.CardCount(card) <= 0)
			{
				link.Send(Msg(1027, ERR_NO_CARD));
				return;
			}
			if (!Data.ComposeByCard.ContainsKey(card))
			{
				link.Send(Msg(1027, ERR_NOT_ASSIST));
				return;
			}
			if (p.FriendCard != card)
			{
				p.FriendCard = card;
				p.FriendCardPoint = 0;
			}
			Message r = Msg(1027, 0);
			r.friend_card_info = FriendCardInfo(p);
			link.Send(r);
			PushStatus(p);
		}

		private void FriendCardGet(Link link, Player p)
		{
			ComposeRow row;
			if (p.FriendCard == 0 || !Data.ComposeByCard.TryGetValue(p.FriendCard, out row) || row.FriendCardTimes <= 0 || p.FriendCardPoint < row.FriendCardTimes)
			{
				link.Send(Msg(1028, ERR_FRIEND_POINTS));
				return;
			}
			p.FriendCardPoint -= row.FriendCardTimes;
			p.AddCard(p.FriendCard, 1);
			Message r = Msg(1028, 0);
			r.p_int_1 = p.FriendCard;
			r.p_int_2 = 1;
			r.friend_card_info = FriendCardInfo(p);
			link.Send(r);
		}

		/// <summary>A message between two players to uid: sender the one who acted, receiver the other.</summary>
		private static Message FriendMsg(int cmd, long uid, long sender, long receiver)
		{
			Message m = Msg(cmd, 0);
			m.uid = uid;
			m.sender = sender;
			m.receiver = receiver;
			return m;
		}

		// ---- challenges between two online friends ----

		private void Challenge(Link link, Player p, Message m)
		{
			Player t;
			int err = 0;
			if (!iPlayers.TryGetValue(m.receiver, out t))
			{
				err = ERR_NO_PLAYER;
			}
			else if (!p.IsFriend(t.Uid))
			{
				err = ERR_NOT_FRIENDS;
			}
			else if (t.Duel != null && !t.Duel.Ended)
			{
				err = ERR_FRIEND_IN_MATCH;
			}
			else if (t.Lobby == null || t.Lobby.IsClosed)
			{
				err = ERR_OFFLINE;
			}
			if (err != 0)
			{
				link.Send(Msg(1030, err));
				return;
			}
			p.ChallengeWith = t.Uid;
			p.ChallengeAccepted = false;
			t.ChallengeWith = p.Uid;
			t.ChallengeAccepted = false;
			link.Send(FriendMsg(1030, p.Uid, p.Uid, t.Uid));
			Push(t, FriendMsg(1031, t.Uid, p.Uid, t.Uid));
		}

		/// <summary>The challenged player answers (p_int_1 1 accept, 0 refuse); both sides get SS_CHALLENGEACCEPT.</summary>
		private void ChallengeAccept(Link link, Player p, Message m)
		{
			Player c;
			if (!iPlayers.TryGetValue(m.sender, out c) || c.ChallengeWith != p.Uid || p.ChallengeWith != c.Uid)
			{
				link.Send(Msg(1032, ERR_NO_CHALLENGE));
				return;
			}
			bool accept = m.p_int_1 == 1;
			p.ChallengeAccepted = accept;
			c.ChallengeAccepted = accept;
			if (!accept)
			{
				p.ChallengeWith = 0;
				c.ChallengeWith = 0;
			}
			Player[] both = { p, c };
			for (int i = 0; i < both.Length; i++)
			{
				Message r = FriendMsg(1032, both[i].Uid, c.Uid, p.Uid);
				r.p_int_1 = accept ? 1 : 0;
				Push(both[i], r);
			}
		}

		private void ChallengeExit(Link link, Player p, Message m)
		{
			long other = m.p_ll_1 != 0 ? m.p_ll_1 : p.ChallengeWith;
			Player o;
			iPlayers.TryGetValue(other, out o);
			if (o != null && o.ChallengeWith == p.Uid)
			{
				o.ChallengeWith = 0;
				o.ChallengeAccepted = false;
				Message push = Msg(1033, 0);
				push.uid = o.Uid;
				push.p_ll_1 = p.Uid;
				Push(o, push);
			}
			p.ChallengeWith = 0;
			p.ChallengeAccepted = false;
			Message r = Msg(1034, 0);
			r.uid = p.Uid;
			r.p_ll_1 = other;
			link.Send(r);
		}

		// ---- town hall, events, quests, missions ----

		private void ReadTownHall(Link link, Player p)
		{
			Message r = Msg(1046, 0);
			for (int i = 0; i < Notices.Count; i++)
			{
				protoSysNotice n = new protoSysNotice();
				n.title = Notices[i][0];
				n.body = Notices[i][1];
				n.loop = 1;
				r.sys_notice.Add(n);
			}
			for (int i = 0; i < p.Mails.Count; i++)
			{
				PrizeMail mail = p.Mails[i];
				protoSysPrize sp = new protoSysPrize();
				sp.id = mail.Id;
				sp.type = mail.Type;
				sp.subtype = mail.SubType;
				sp.title = mail.Title;
				sp.body = mail.Body;
				sp.param_1 = mail.Param1;
				sp.param_2 = mail.Param2;
				AddItems(sp.items, mail.Items);
				r.sys_prize.Add(sp);
			}
			for (int i = 0; i < Broadcasts.Count; i++)
			{
				protoSysBroadcast b = new protoSysBroadcast();
				b.name = Broadcasts[i];
				b.loop = 2;
				r.sys_broadcast.Add(b);
			}
			link.Send(r);
		}

		private void TownHallReward(Link link, Player p, Message m)
		{
			for (int i = 0; i < p.Mails.Count; i++)
			{
				if ((int)p.Mails[i].Id == m.p_int_1)
				{
					Grant(p, p.Mails[i].Items);
					p.Mails.RemoveAt(i);
					Message r = Msg(1047, 0);
					r.p_int_1 = m.p_int_1;
					link.Send(r);
					return;
				}
			}
			link.Send(Msg(1047, ERR_NO_MAIL));
		}

		private void LoadMission(Link link, Player p, Message m)
		{
			Message r = Msg(1008, 0);
			r.p_int_1 = m.p_int_1;
			r.story_record.AddRange(p.StoryRecord);
			r.instance_record.AddRange(p.InstanceRecord);
			r.guide_record.AddRange(p.GuideRecord);
			link.Send(r);
		}

		/// <summary>One entry per special stage (Csv/Storys type 513), see SpecialInfo.</summary>
		private void LoadSpecialMission(Link link, Player p)
		{
			Message r = Msg(1068, 0);
			for (int i = 0; i < Data.Specials.Count; i++)
			{
				r.special_pve_info.Add(SpecialInfo(p, Data.Specials[i]));
			}
			link.Send(r);
		}

		private static protoActData EventData(GoalRow row, Progress g)
		{
			protoActData a = new protoActData();
			a.act_id = g.Id;
			int step = Math.Min(g.Step, row.Steps.Count - 1);
			a.param_int.Add(row.Steps[step]);
			a.param_int.Add(g.Value);
			a.param_int.Add(row.Steps.Count);
			a.param_int.Add(g.Step);
			return a;
		}

		private static protoDailyMission QuestData(GoalRow row, Progress g)
		{
			protoDailyMission d = new protoDailyMission();
			d.mission_type = g.Id;
			d.mission_record = g.Value;
			d.mission_target = row.Steps[0];
			d.mission_param = row.Param;
			return d;
		}

		private GoalRow FindGoal(List<GoalRow> rows, int id)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				if (rows[i].Id == id)
				{
					return rows[i];
				}
			}
			return null;
		}

		private void ReadEvents(Link link, Player p)
		{
			Message r = Msg(1058, 0);
			for (int i = 0; i < p.Events.Count; i++)
			{
				GoalRow row = FindGoal(Data.Events, p.Events[i].Id);
				if (row != null)
				{
					r.act_info.Add(EventData(row, p.Events[i]));
				}
			}
			link.Send(r);
		}

		private void ReadQuests(Link link, Player p)
		{
			Message r = Msg(1071, 0);
			for (int i = 0; i < p.Quests.Count; i++)
			{
				GoalRow row = FindGoal(Data.Quests, p.Quests[i].Id);
				if (row != null)
				{
					r.daily_mission_record.Add(QuestData(row, p.Quests[i]));
				}
			}
			link.Send(r);
		}

		/// <summary>
		/// A finished match moves the events and daily quests by what their rows ask (GoalMoves);
		/// completed steps grant their rewards and the changes are pushed (SS_UPDATEEVENT, SS_UPDATEQUEST).
		/// </summary>
		private void MoveGoals(Player p, Duel d, Seat s, bool won)
		{
			for (int i = 0; i < p.Events.Count; i++)
			{
				GoalRow row = FindGoal(Data.Events, p.Events[i].Id);
				Progress g = p.Events[i];
				int moves = row == null || g.Step >= row.Steps.Count ? 0 : GoalMoves(row, g.Step, d, s, won);
				if (moves == 0)
				{
					continue;
				}
				g.Value = Math.Min(g.Value + moves, row.Steps[g.Step]);
				Message push = Msg(1057, 0);
				if (g.Value >= row.Steps[g.Step])
				{
					List<Reward> rewards = g.Step < row.Rewards.Count ? row.Rewards[g.Step] : new List<Reward>();
					Grant(p, rewards);
					AddItems(push.reward, rewards);
					g.Step++;
					if (g.Step < row.Steps.Count)
					{
						g.Value = 0;
					}
				}
				push.act_info.Add(EventData(row, g));
				Push(p, push);
			}
			for (int i = 0; i < p.Quests.Count; i++)
			{
				GoalRow row = FindGoal(Data.Quests, p.Quests[i].Id);
				Progress g = p.Quests[i];
				int moves = row == null || g.Step > 0 ? 0 : GoalMoves(row, 0, d, s, won);
				if (moves == 0)
				{
					continue;
				}
				g.Value = Math.Min(g.Value + moves, row.Steps[0]);
				if (g.Value >= row.Steps[0])
				{
					g.Step = 1;
					if (row.Rewards.Count > 0)
					{
						Grant(p, row.Rewards[0]);
					}
				}
				Message push = Msg(1072, 0);
				push.daily_mission_record.Add(QuestData(row, g));
				Push(p, push);
			}
		}

		/// <summary>
		/// How far a finished match moves a goal at that step, by its kind and parameter (the step's
		/// stepParamMax, else param), as the board describes it: 0 any match; 1 a won match (as the
		/// hero param, 0 any); 2 a PvP match; 3 a won story match (on the stage param, 0 any); 4 the
		/// cards the player cast of the type param (1 creatures, 2 spells, 3 equipment).
		/// </summary>
		private static int GoalMoves(GoalRow row, int step, Duel d, Seat s, bool won)
		{
			int param = step < row.StepParams.Count ? row.StepParams[step] : row.Param;
			switch (row.Kind)
			{
				case 0: return 1;
				case 1: return won && (param == 0 || param == s.Hero) ? 1 : 0;
				case 2: return d.Kind == KIND_PVP || d.Kind >= KIND_CHALLENGE ? 1 : 0;
				case 3: return won && d.Kind >= KIND_PLOT && d.Kind <= KIND_INSTANCE && (param == 0 || param == d.Story) ? 1 : 0;
				case 4: break;
				default: return 0;
			}
			// Cards' baseType: 0 creature, 1 equipment, 2 spell.
			int type = param == 1 ? 0 : (param == 3 ? 1 : 2);
			int cast = 0;
			for (int i = 0; i < s.Played.Count; i++)
			{
				if (s.Played[i].BaseType == type)
				{
					cast++;
				}
			}
			return cast;
		}

		// ---- collection, shop, packs ----

		/// <summary>CS_COMPOSE p_int_1 = formatID: pays the formula's requestItem and adds the card.</summary>
		private void Compose(Link link, Player p, Message m)
		{
			ComposeRow row;
			if (!Data.ComposeByFormat.TryGetValue(m.p_int_1, out row))
			{
				Message e = Msg(1013, ERR_NO_FORMULA);
				e.p_int_1 = m.p_int_1;
				link.Send(e);
				return;
			}
			Message r = Msg(1013, 0);
			r.p_int_1 = row.FormatId;
			// SS_COMPOSE looks the formula up by this card id even on failure, so it is always sent.
			r.p_int_2 = row.Result;
			if (!Holds(p, row.Request))
			{
				r.succ = ERR_MATERIALS;
				link.Send(r);
				return;
			}
			for (int i = 0; i < row.Request.Count; i++)
			{
				Reward q = row.Request[i];
				Grant(p, new Reward(q.Type, q.SubType, -q.Amount));
			}
			p.AddCard(row.Result, 1);
			link.Send(r);
		}

		private void Decompose(Link link, Player p, Message m)
		{
			int card = m.p_int_1;
			Message r = Msg(1012, 0);
			r.p_int_1 = card;
			CardRow row = Data.Card(card);
			if (p.CardCount(card) <= 0 || row == null)
			{
				r.succ = ERR_NO_CARD;
				link.Send(r);
				return;
			}
			List<Reward> rewards;
			if (!Data.Decompose.TryGetValue(row.Quality, out rewards))
			{
				rewards = new List<Reward>();
			}
			p.AddCard(card, -1);
			Grant(p, rewards);
			AddItems(r.reward, rewards);
			link.Send(r);
		}

		/// <summary>Price kind (type low nibble, else bits 4-7): as ShopItem names them: 1 gold, 2 money, 3 real money (billing only).</summary>
		private void Buy(Link link, Player p, Message m)
		{
			ShopRow row;
			if (!Data.Shop.TryGetValue(m.p_int_1, out row))
			{
				link.Send(Msg(1035, ERR_NO_MERCHANDISE));
				return;
			}
			int kind = row.PriceKind;
			if (kind == 1)
			{
				if (p.Gold < row.Price)
				{
					link.Send(Msg(1035, ERR_GOLD));
					return;
				}
				p.Gold -= row.Price;
			}
			else if (kind == 2)
			{
				if (p.Money < row.Price)
				{
					link.Send(Msg(1035, ERR_MONEY));
					return;
				}
				p.Money -= row.Price;
			}
			else
			{
				link.Send(Msg(1035, ERR_REAL_MONEY));
				return;
			}
			Grant(p, row.Rewards);
			Message r = Msg(1035, 0);
			r.p_int_1 = row.Id;
			r.p_int_2 = (int)p.Money;
			r.p_int_3 = (int)p.Gold;
			AddItems(r.reward, row.Rewards);
			link.Send(r);
		}

		/// <summary>Five random cards of Csv/Cards, lower qualities likelier.</summary>
		private void OpenCards(Link link, Player p, Message m)
		{
			int pack = m.p_int_1;
			if (pack < 1 || pack > p.Packs.Length || p.Packs[pack - 1] <= 0)
			{
				link.Send(Msg(1036, ERR_NO_PACK));
				return;
			}
			p.Packs[pack - 1]--;
			List<CardRow> pool = new List<CardRow>();
			int total = 0;
			for (int i = 0; i < Data.Cards.Count; i++)
			{
				if (Data.Cards[i].Collectible)
				{
					pool.Add(Data.Cards[i]);
					total += PackWeight(Data.Cards[i]);
				}
			}
			Message r = Msg(1036, 0);
			r.p_int_1 = pack;
			for (int n = 0; n < 5 && total > 0; n++)
			{
				int roll = iRandom.Next(total);
				for (int i = 0; i < pool.Count; i++)
				{
					roll -= PackWeight(pool[i]);
					if (roll < 0)
					{
						Reward card = new Reward(3, pool[i].Id, 1);
						Grant(p, card);
						r.reward.Add(Item(card));
						break;
					}
				}
			}
			link.Send(r);
		}

		private static int PackWeight(CardRow c)
		{
			int w = 6 - Math.Min(5, Math.Max(1, c.Quality));
			return w * w;
		}

		private void SelectCardBack(Link link, Player p, Message m)
		{
			if (!p.CardBacks.Contains(m.p_int_1))
			{
				link.Send(Msg(1049, ERR_NO_CARD_BACK));
				return;
			}
			p.CardBack = m.p_int_1;
			Message r = Msg(1049, 0);
			r.p_int_1 = p.CardBack;
			link.Send(r);
		}

		private void DownloadPackage(Link link, Player p)
		{
			if (p.DownloadPackage != 0)
			{
				link.Send(Msg(1059, ERR_CLAIMED));
				return;
			}
			p.DownloadPackage = 1;
			Grant(p, DownloadRewards);
			Message r = Msg(1059, 0);
			AddItems(r.reward, DownloadRewards);
			link.Send(r);
		}
	}
}
