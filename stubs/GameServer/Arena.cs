using System;
using System.Collections.Generic;
using message;

namespace GameServer
{
	/// <summary>A match request the lobby answered: the match session a client brings to CM_ENTER.</summary>
	public class Ticket
	{
		public string Session;
		public long Uid;
		public int Kind;
		public int DeckIndex;
		public List<int> Cards = new List<int>();
		public int Hero;
		public int Skill;
		public int Story;
		public StoryRow Special;
		public long Partner;
		public Link Link;
		public DateTime Entered;
	}

	/// <summary>
	/// The match server (port+3) and the lobby's match requests: tickets, matchmaking (two players
	/// queued for the same kind of match meet, otherwise a plain opponent), interrupted duels.
	/// </summary>
	public partial class StandInServer
	{
		public const int KIND_PVP = 0;
		public const int KIND_PLOT = 1;
		public const int KIND_SPECIAL = 2;
		public const int KIND_INSTANCE = 3;
		public const int KIND_GUIDE = 4;
		public const int KIND_CHALLENGE = 5;
		public const int KIND_LADDER = 6;
		public const int KIND_BAR = 7;
		public const int ERR_MATCH_SESSION = 3028;
		public const int GUIDE_LIFE = 10;

		private Dictionary<string, Ticket> iTickets = new Dictionary<string, Ticket>();
		private List<Ticket> iWaiting = new List<Ticket>();
		private List<Duel> iDuels = new List<Duel>();

		/// <summary>The duels running now (snapshot).</summary>
		public List<Duel> Duels()
		{
			lock (iLock)
			{
				return new List<Duel>(iDuels);
			}
		}

		private static int KindOf(int cmd)
		{
			switch (cmd)
			{
				case 1010: return KIND_PLOT;
				case 1070: return KIND_SPECIAL;
				case 1011: return KIND_INSTANCE;
				case 1029: return KIND_GUIDE;
				case 1043: return KIND_CHALLENGE;
				case 1016: return KIND_LADDER;
				case 1017: return KIND_BAR;
				default: return KIND_PVP;
			}
		}

		private PlayerDeck FirstValidDeck(Player p)
		{
			for (int i = 0; i < p.Decks.Count; i++)
			{
				if (p.Decks[i].Hero != 0 && p.Decks[i].Cards.Count == 40)
				{
					return p.Decks[i];
				}
			}
			return null;
		}

		/// <summary>CS_PVP, CS_STORYMATCH, CS_INSTANCEMATCH, CS_STORYSPECIALMATCH, CS_NEWBATTLE, CS_CHALLENGEMATCH, CS_LADDER, CS_BARFIGHT.</summary>
		private void MatchRequest(Link link, Player p, Message m)
		{
			if (p.Duel != null && !p.Duel.Ended)
			{
				link.Send(Msg(m.cmd, ERR_IN_MATCH));
				return;
			}
			DropTickets(p.Uid);
			Ticket t = new Ticket();
			t.Session = NewSession();
			t.Uid = p.Uid;
			t.Kind = KindOf(m.cmd);
			if (t.Kind == KIND_SPECIAL || t.Kind == KIND_GUIDE)
			{
				PlayerDeck d = FirstValidDeck(p);
				if (t.Kind == KIND_SPECIAL && m.temp_deck_cards.Count > 0)
				{
					t.Cards.AddRange(m.temp_deck_cards);
					t.Hero = m.p_int_2;
					t.Skill = m.p_int_3;
				}
				else if (d != null)
				{
					t.Cards.AddRange(d.Cards);
					t.Hero = d.Hero;
					t.DeckIndex = d.Id;
				}
				else
				{
					t.Cards = DealDeck(p.Hero);
				}
				if (t.Kind == KIND_GUIDE)
				{
					t.Story = m.p_int_3;
				}
				else
				{
					// p_int_1 is the special type SS_LOADSPECIALMESSION gave; the fight is its current enemy stage.
					int at = (m.p_int_1 - 2) / 2;
					if (at < 0 || at >= Data.Specials.Count || Data.Specials[at].SubIds.Count == 0)
					{
						link.Send(Msg(m.cmd, ERR_NO_STORY));
						return;
					}
					t.Special = Data.Specials[at];
					t.Story = t.Special.SubIds[SpecialStep(p, t.Special)];
				}
			}
			else
			{
				int index = m.p_int_1;
				if (index < 0 || index >= p.Decks.Count || p.Decks[index].Hero == 0 || p.Decks[index].Cards.Count != 40)
				{
					link.Send(Msg(m.cmd, ERR_DECK));
					return;
				}
				t.DeckIndex = index;
				t.Cards.AddRange(p.Decks[index].Cards);
				t.Hero = p.Decks[index].Hero;
				t.Skill = m.p_int_2;
			}
			if (t.Hero == 0 || p.FindHero(t.Hero) == null)
			{
				t.Hero = p.Hero;
			}
			HeroState h = p.FindHero(t.Hero);
			if (h != null && h.Skills.Count > 0 && !h.Skills.Contains(t.Skill))
			{
				t.Skill = h.Skills[0];
			}
			if (t.Kind == KIND_PLOT || t.Kind == KIND_INSTANCE)
			{
				t.Story = m.p_int_3;
				StoryRow s;
				if (Data.Storys.Count > 0 && (!Data.Storys.TryGetValue(t.Story, out s) || !s.IsStage))
				{
					link.Send(Msg(m.cmd, ERR_NO_STORY));
					return;
				}
				if (Data.Storys.TryGetValue(t.Story, out s) && t.Kind == KIND_INSTANCE && s.Ticket > 0)
				{
					if (p.Ticket < s.Ticket)
					{
						link.Send(Msg(m.cmd, ERR_TICKET));
						return;
					}
					p.Ticket -= s.Ticket;
				}
				UseAssistCard(p, m.p_ll_1);
			}
			if (t.Kind == KIND_CHALLENGE)
			{
				if (!p.ChallengeAccepted || p.ChallengeWith == 0)
				{
					link.Send(Msg(m.cmd, ERR_NO_CHALLENGE));
					return;
				}
				t.Partner = p.ChallengeWith;
			}
			iTickets[t.Session] = t;
			Message r = Msg(m.cmd, 0);
			r.uid = p.Uid;
			r.p_string_1 = HOST;
			r.p_int_1 = Port + 3;
			r.session = t.Session;
			link.Send(r);
			if (t.Kind == KIND_BAR && FindWaiting(KIND_BAR, p.Uid) == null)
			{
				Attract(p);
			}
		}

		/// <summary>SS_ATTRACTION (the bar-fight invitation) to every other player in the lobby.</summary>
		private void Attract(Player p)
		{
			int id = iNextAttraction++;
			foreach (Player o in iPlayers.Values)
			{
				if (o != p && o.Lobby != null && !o.Lobby.IsClosed && (o.Duel == null || o.Duel.Ended))
				{
					Message push = Msg(1066, 0);
					push.uid = o.Uid;
					push.p_int_1 = id;
					o.Lobby.Send(push);
				}
			}
		}

		/// <summary>A friend's assist card in a story match: one use a day per friend, a point for its owner.</summary>
		private void UseAssistCard(Player p, long friend_uid)
		{
			Player f;
			if (friend_uid == 0 || !p.IsFriend(friend_uid) || !iPlayers.TryGetValue(friend_uid, out f) || f.FriendCard == 0 || p.FriendCardsUsedToday.Contains(friend_uid))
			{
				return;
			}
			p.FriendCardsUsedToday.Add(friend_uid);
			f.FriendCardPoint++;
			f.FriendCardPointToday++;
		}

		private void DropTickets(long uid)
		{
			List<string> gone = new List<string>();
			foreach (Ticket t in iTickets.Values)
			{
				if (t.Uid == uid && t.Link == null)
				{
					gone.Add(t.Session);
				}
			}
			for (int i = 0; i < gone.Count; i++)
			{
				iTickets.Remove(gone[i]);
			}
		}

		private Ticket FindWaiting(int kind, long not_uid)
		{
			for (int i = 0; i < iWaiting.Count; i++)
			{
				if (iWaiting[i].Kind == kind && iWaiting[i].Uid != not_uid)
				{
					return iWaiting[i];
				}
			}
			return null;
		}

		/// <summary>40 random collectible cards for the hero, each at most its limit (a plain opponent's deck).</summary>
		private List<int> DealDeck(int hero)
		{
			List<int> pool = new List<int>();
			for (int i = 0; i < Data.Cards.Count; i++)
			{
				for (int c = 0; c < Data.Cards[i].Limit && Data.Cards[i].Collectible && Data.Cards[i].FitsHero(hero); c++)
				{
					pool.Add(Data.Cards[i].Id);
				}
			}
			List<int> deck = new List<int>();
			while (deck.Count < 40 && pool.Count > 0)
			{
				int at = iRandom.Next(pool.Count);
				deck.Add(pool[at]);
				pool.RemoveAt(at);
			}
			return deck;
		}

		// ---- the match link ----

		private void OnMatchMessage(Link link, Message m)
		{
			switch (m.cmd)
			{
				case 2002:
					{
						Ticket t;
						Message r = Msg(2002, iTickets.TryGetValue(m.session, out t) && t.Uid == m.uid ? 0 : ERR_MATCH_SESSION);
						r.uid = m.uid;
						link.Send(r);
					}
					break;
				case 1:
					EnterMatch(link, m);
					break;
				case 57:
					ReEnterMatch(link, m);
					break;
				case 52:
					CancelMatch(link, m);
					break;
				default:
					if (link.Seat != null)
					{
						link.Seat.Duel.Handle(link.Seat, m);
					}
					break;
			}
		}

		private void EnterMatch(Link link, Message m)
		{
			Ticket t;
			if (!iTickets.TryGetValue(m.session, out t) || t.Uid != m.uid || t.Link != null)
			{
				Message e = Msg(1, ERR_MATCH_SESSION);
				e.uid = m.uid;
				link.Send(e);
				return;
			}
			Player p = iPlayers[t.Uid];
			iTickets.Remove(t.Session);
			t.Link = link;
			t.Entered = DateTime.UtcNow;
			link.Player = p;
			p.MatchLink = link;
			Message r = Msg(1, 0);
			r.uid = p.Uid;
			link.Send(r);
			if (t.Kind == KIND_PVP || t.Kind == KIND_LADDER || t.Kind == KIND_BAR)
			{
				Ticket w = FindWaiting(t.Kind, t.Uid);
				if (w != null)
				{
					iWaiting.Remove(w);
					StartDuel(w, t);
				}
				else
				{
					iWaiting.Add(t);
					link.Send(Msg(59));
				}
			}
			else if (t.Kind == KIND_CHALLENGE)
			{
				Ticket w = null;
				for (int i = 0; i < iWaiting.Count; i++)
				{
					if (iWaiting[i].Kind == KIND_CHALLENGE && iWaiting[i].Uid == t.Partner && iWaiting[i].Partner == t.Uid)
					{
						w = iWaiting[i];
					}
				}
				if (w != null)
				{
					iWaiting.Remove(w);
					StartDuel(w, t);
				}
				else
				{
					iWaiting.Add(t);
				}
			}
			else
			{
				StartDuel(t, null);
			}
		}

		/// <summary>Waiting seats that waited MatchWaitSeconds get the plain opponent.</summary>
		private void TickArena()
		{
			for (int i = iWaiting.Count - 1; i >= 0; i--)
			{
				Ticket t = iWaiting[i];
				if ((DateTime.UtcNow - t.Entered).TotalSeconds >= (t.Kind == KIND_CHALLENGE ? ChallengeWaitSeconds : MatchWaitSeconds))
				{
					iWaiting.RemoveAt(i);
					StartDuel(t, null);
				}
			}
		}

		private void CancelMatch(Link link, Message m)
		{
			for (int i = 0; i < iWaiting.Count; i++)
			{
				if (iWaiting[i].Link == link)
				{
					Player p = iPlayers[iWaiting[i].Uid];
					iWaiting.RemoveAt(i);
					Message r = Msg(52, 0);
					r.uid = p.Uid;
					r.p_int_1 = m.p_int_1;
					r.session = p.Session;
					link.Send(r);
					return;
				}
			}
		}

		private Seat SeatFor(Ticket t)
		{
			Player p = iPlayers[t.Uid];
			Seat s = new Seat();
			s.Uid = p.Uid;
			s.Player = p;
			s.Human = true;
			s.Link = t.Link;
			s.Name = p.Name;
			s.Avatar = p.Avatar;
			s.Hero = t.Hero;
			s.Skill = t.Skill;
			s.CardBack = p.CardBack;
			// The match screen shows it as the ladder grade (its grade sprite TTlv_x_N, as the prepare screen).
			s.LadderLevel = p.Ladder.Grade;
			s.DeckIndex = t.DeckIndex;
			s.Session = t.Session;
			s.DeckCards.AddRange(t.Cards);
			return s;
		}

		private Seat PlainSeat(Seat human)
		{
			Seat s = new Seat();
			HeroRow h = Data.Heroes.Count > 0 ? Data.Heroes[iRandom.Next(Data.Heroes.Count)] : null;
			s.Hero = h != null ? h.Id : 1;
			s.Skill = h != null && h.Skills.Count > 0 ? h.Skills[0] : 1;
			s.Name = h != null && h.Name.Length > 0 ? h.Name : "Opponent";
			s.Avatar = 1;
			s.CardBack = 1;
			// Matched by grade: the plain opponent stands at the player's own.
			s.LadderLevel = human.LadderLevel;
			s.Hp = s.MaxHp = PlainLife;
			s.DeckCards.AddRange(DealDeck(s.Hero));
			return s;
		}

		private void StartDuel(Ticket a, Ticket b)
		{
			Duel d = new Duel(this, a.Kind, a.Story, new Random(iRandom.Next()));
			d.Special = a.Special;
			d.Seats.Add(SeatFor(a));
			d.Seats.Add(b != null ? SeatFor(b) : PlainSeat(d.Seats[0]));
			if (a.Kind == KIND_GUIDE)
			{
				// The tutorial's opponent is short-lived: a guide battle is a lesson, won in a few turns.
				d.Seats[1].Hp = d.Seats[1].MaxHp = GUIDE_LIFE;
			}
			if (a.Kind == KIND_CHALLENGE)
			{
				for (int i = 0; i < d.Seats.Count; i++)
				{
					if (d.Seats[i].Player != null)
					{
						d.Seats[i].Player.ChallengeWith = 0;
						d.Seats[i].Player.ChallengeAccepted = false;
					}
				}
			}
			iDuels.Add(d);
			d.Start();
			for (int i = 0; i < d.Seats.Count; i++)
			{
				if (d.Seats[i].Player != null)
				{
					PushStatus(d.Seats[i].Player);
				}
			}
		}

		private void ReEnterMatch(Link link, Message m)
		{
			for (int i = 0; i < iDuels.Count; i++)
			{
				Seat s = iDuels[i].FindSeat(m.session);
				if (s != null && s.Uid == m.uid && !iDuels[i].Ended)
				{
					link.Player = s.Player;
					s.Player.MatchLink = link;
					s.Player.BrokenDuel = null;
					Message r = Msg(57, 0);
					r.uid = s.Uid;
					link.Send(r);
					iDuels[i].Rejoin(s, link);
					PushStatus(s.Player);
					return;
				}
			}
			Message e = Msg(57, ERR_MATCH_SESSION);
			e.uid = m.uid;
			link.Send(e);
		}

		private void OnMatchClosed(Link link)
		{
			for (int i = iWaiting.Count - 1; i >= 0; i--)
			{
				if (iWaiting[i].Link == link)
				{
					iWaiting.RemoveAt(i);
				}
			}
			Player p = link.Player;
			if (link.Seat != null)
			{
				link.Seat.Duel.Leave(link.Seat, link);
			}
			if (p != null && p.MatchLink == link)
			{
				p.MatchLink = null;
				PushStatus(p);
			}
		}

		/// <summary>Marks the player's duel as interrupted (CS_READBREAKMATCH tells of it on the next login).</summary>
		public void MarkBroken(Seat s)
		{
			if (s.Player != null)
			{
				s.Player.BrokenDuel = s.Duel;
			}
		}

		private void ReadBreakMatch(Link link, Player p)
		{
			Message r = Msg(1054, 0);
			Duel d = p.BrokenDuel;
			if (d != null && d.Ended)
			{
				p.BrokenDuel = null;
				d = null;
			}
			if (d != null)
			{
				Seat s = d.SeatOf(p.Uid);
				r.p_int_1 = 1;
				r.p_int_2 = d.Kind;
				r.p_int_3 = d.Story;
				r.p_int_4 = s.DeckIndex;
			}
			link.Send(r);
		}

		private void GiveUpBreakMatch(Link link, Player p)
		{
			Duel d = p.BrokenDuel;
			p.BrokenDuel = null;
			if (d != null && !d.Ended)
			{
				d.Finish(d.SeatOf(p.Uid), 4);
			}
			link.Send(Msg(1055, 0));
		}

		private void ContinueBreakMatch(Link link, Player p)
		{
			Duel d = p.BrokenDuel;
			if (d == null || d.Ended)
			{
				p.BrokenDuel = null;
				link.Send(Msg(1056, ERR_NO_BREAK));
				return;
			}
			Seat s = d.SeatOf(p.Uid);
			s.Session = NewSession();
			Message r = Msg(1056, 0);
			r.uid = p.Uid;
			r.p_string_1 = HOST;
			r.p_int_1 = Port + 3;
			r.session = s.Session;
			link.Send(r);
		}

		/// <summary>
		/// Called by a duel that ended: stores the result (money, hero experience, ladder, cleared
		/// stages, events and quests) and sends each connected player SM_GAMEOVER with the lobby session.
		/// </summary>
		public void FinishDuel(Duel d, Seat winner, Seat loser, int state)
		{
			iDuels.Remove(d);
			for (int i = 0; i < d.Seats.Count; i++)
			{
				Seat s = d.Seats[i];
				Player p = s.Player;
				if (p == null)
				{
					continue;
				}
				bool won = s == winner;
				List<Reward> rewards = new List<Reward>();
				int money = d.Kind == KIND_GUIDE ? 0 : (won ? 20 : 5);
				if (money > 0)
				{
					rewards.Add(new Reward(4, 0, money));
				}
				// The stage's and the trial's rewards go in special_reward: the result screen takes one item of each kind
				// from reward and adds special_reward's to it.
				List<Reward> stage = new List<Reward>();
				StoryRow story;
				Data.Storys.TryGetValue(d.Story, out story);
				if (won && d.Kind != KIND_PVP && d.Kind != KIND_CHALLENGE && d.Kind != KIND_LADDER && d.Kind != KIND_BAR)
				{
					List<int> record = d.Kind == KIND_PLOT ? p.StoryRecord : (d.Kind == KIND_GUIDE ? p.GuideRecord : p.InstanceRecord);
					// Story stages reward their first clear only; instances and trials every win.
					if (story != null && (d.Kind != KIND_PLOT || !record.Contains(d.Story)))
					{
						stage.AddRange(story.Rewards);
					}
					if (!record.Contains(d.Story))
					{
						record.Add(d.Story);
					}
				}
				if (d.Kind == KIND_SPECIAL && d.Special != null)
				{
					stage.AddRange(MoveSpecial(p, d.Special, won));
				}
				Grant(p, rewards);
				Grant(p, stage);
				HeroState h = p.FindHero(s.Hero);
				if (h != null)
				{
					if (won)
					{
						h.Wins++;
					}
					else if (state == 3)
					{
						h.Draws++;
					}
					else
					{
						h.Losses++;
					}
					h.Exp += won ? 10 : 3;
					// Csv/LevelSet: the experience each level needs (kept within the level); the last level is the cap.
					int max = Data.LevelExp.Count > 0 ? Data.LevelExp.Count : 20;
					int need = h.Level - 1 < Data.LevelExp.Count ? Data.LevelExp[h.Level - 1] : 100;
					while (need > 0 && h.Exp >= need && h.Level < max)
					{
						h.Exp -= need;
						h.Level++;
						need = h.Level - 1 < Data.LevelExp.Count ? Data.LevelExp[h.Level - 1] : 100;
					}
					h.Exp = Math.Min(h.Exp, need);
					UnlockSkills(h);
				}
				p.Matches++;
				if (won)
				{
					p.Wins++;
				}
				if (d.Kind == KIND_LADDER && state != 3)
				{
					MoveLadder(p.Ladder, won);
				}
				if (s.Link != null && !s.Link.IsClosed)
				{
					Message r = Msg(18, 0);
					r.uid = p.Uid;
					r.p_int_1 = state;
					r.p_int_2 = h != null ? h.Level : 1;
					r.p_int_3 = h != null ? h.Exp : 0;
					r.p_int_4 = d.Kind;
					r.p_ll_1 = winner != null ? winner.Uid : 0;
					r.p_ll_2 = loser != null ? loser.Uid : 0;
					r.p_ll_3 = money;
					r.session = p.Session;
					AddItems(r.reward, rewards);
					AddItems(r.special_reward, stage);
					if (d.Kind == KIND_LADDER)
					{
						r.ladder_info = LadderInfo(p);
					}
					if (h != null)
					{
						r.hero_info.Add(HeroInfo(h));
					}
					r.instance_ticket = p.Ticket;
					s.Link.Send(r);
				}
				MoveGoals(p, d, s, won);
				if (d.Kind == KIND_SPECIAL && d.Special != null)
				{
					Message sp = Msg(1069, 0);
					sp.special_pve_info.Add(SpecialInfo(p, d.Special));
					Push(p, sp);
				}
				if (p.BrokenDuel == d)
				{
					p.BrokenDuel = null;
				}
				if (p.Duel == d)
				{
					p.Duel = null;
				}
				PushStatus(p);
			}
		}

		/// <summary>Index of the special stage's current enemy (its SubIds), beaten in a row from the first.</summary>
		private int SpecialStep(Player p, StoryRow special)
		{
			int step;
			p.SpecialProgress.TryGetValue(special.Id, out step);
			return Math.Min(step, special.SubIds.Count - 1);
		}

		/// <summary>A win moves to the next enemy (beating the last grants the special stage's rewards and starts over); a loss starts over.</summary>
		private List<Reward> MoveSpecial(Player p, StoryRow special, bool won)
		{
			List<Reward> rewards = new List<Reward>();
			int step = SpecialStep(p, special) + 1;
			if (!won)
			{
				step = 0;
			}
			else if (step >= special.SubIds.Count)
			{
				rewards.AddRange(special.Rewards);
				step = 0;
			}
			p.SpecialProgress[special.Id] = step;
			return rewards;
		}

		/// <summary>protoSpecialPVE: type, param_int {id, enemies beaten, enemies, 1, current enemy stage, free deck 1}.</summary>
		private protoSpecialPVE SpecialInfo(Player p, StoryRow special)
		{
			protoSpecialPVE sp = new protoSpecialPVE();
			sp.type = 2 + 2 * Data.Specials.IndexOf(special);
			int step = SpecialStep(p, special);
			sp.param_int.AddRange(new int[] { special.Id, step, special.SubIds.Count, 1, special.SubIds.Count > 0 ? special.SubIds[step] : special.Id, 1 });
			sp.param_int_flex.AddRange(new int[] { 0, 0 });
			return sp;
		}

		/// <summary>Three won levels raise the grade (20 lowest, 1 highest); a loss takes a level back.</summary>
		private static void MoveLadder(LadderState l, bool won)
		{
			if (won)
			{
				l.WinStreak++;
				l.Score += 25;
				l.Level++;
				if (l.Level >= 3)
				{
					if (l.Grade > 1)
					{
						l.Grade--;
						l.Level = 0;
					}
					else
					{
						l.Level = 2;
					}
				}
			}
			else
			{
				l.WinStreak = 0;
				l.Score = Math.Max(0, l.Score - 25);
				if (l.Level > 0)
				{
					l.Level--;
				}
			}
		}
	}
}
