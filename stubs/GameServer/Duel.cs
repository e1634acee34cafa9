using System;
using System.Collections.Generic;
using message;

namespace GameServer
{
	/// <summary>A card in a duel; MatchId is the card_index the client keys its cards by.</summary>
	public class DuelCard
	{
		public int MatchId;
		public int Template;
		public int Owner;
		public CardRow Row;
		public int Att;
		public int Hp;
		public int MaxHp;
		public int Acts;
		public bool Sick;
	}

	public class Seat
	{
		public Duel Duel;
		public int Index;
		public long Uid;
		public Player Player;
		public bool Human;
		public Link Link;
		public string Session = "";
		public string Name = "";
		public int Avatar;
		public int Hero;
		public int Skill;
		public int CardBack;
		public int LadderLevel;
		public int DeckIndex;
		public List<int> DeckCards = new List<int>();
		public List<DuelCard> Hand = new List<DuelCard>();
		public List<DuelCard> Board = new List<DuelCard>();
		public List<DuelCard> Grave = new List<DuelCard>();
		public DuelCard Weapon;
		public DuelCard Armor;
		public int Hp = 30;
		public int MaxHp = 30;
		public int Mana;
		public int MaxMana;
		public int HeroAtt;
		public int HeroActs;
		public int SkillCooldown;
		public int Fatigue;
		public int Redraws = 1;
		public bool Confirmed;
		public List<CardRow> Played = new List<CardRow>();

		public int HeroId
		{
			get { return 10000 + Index; }
		}
	}

	/// <summary>
	/// One duel of two seats: enter, duel start, mulligan, turns
	/// with mana and draws; casts and attacks are applied with the card stats of Csv/Cards, a spell's
	/// and the hero skill's first skill entry (damage, healing, draws) on its target (no other card
	/// skill is run). A plain seat draws, attacks the other hero with its creatures, plays the creatures
	/// it can pay for and passes. It ends on a hero's death or a surrender.
	/// </summary>
	public class Duel
	{
		public const int HAND_MAX = 10;
		// As the client's MatchCard.CanCast: at most 5 creatures on a board.
		public const int BOARD_MAX = 5;
		// Cast/attack refusals, shown by the client as the text of "EB%04d".
		public const int EB_NOT_YOUR_TURN = 1;
		public const int EB_MANA = 2;
		public const int EB_NOT_IN_HAND = 3;
		public const int EB_BOARD_FULL = 4;
		public const int EB_TARGET = 5;
		public const int EB_CANNOT_ACT = 6;

		public StandInServer Server;
		public int Kind;
		public int Story;
		public StoryRow Special;
		public List<Seat> Seats = new List<Seat>();
		public int Turn;
		public int Phase;
		public bool Ended;
		public int TurnCount;

		private Random iRandom;
		private int iNextId = 1;
		private Dictionary<int, DuelCard> iCards = new Dictionary<int, DuelCard>();

		public Duel(StandInServer server, int kind, int story, Random random)
		{
			Server = server;
			Kind = kind;
			Story = story;
			iRandom = random;
		}

		public Seat FindSeat(string session)
		{
			for (int i = 0; i < Seats.Count; i++)
			{
				if (Seats[i].Human && Seats[i].Session == session)
				{
					return Seats[i];
				}
			}
			return null;
		}

		public Seat SeatOf(long uid)
		{
			for (int i = 0; i < Seats.Count; i++)
			{
				if (Seats[i].Human && Seats[i].Uid == uid)
				{
					return Seats[i];
				}
			}
			return null;
		}

		public DuelCard Card(int match_id)
		{
			DuelCard c;
			iCards.TryGetValue(match_id, out c);
			return c;
		}

		private Seat Other(Seat s)
		{
			return Seats[1 - s.Index];
		}

		private static long Ts()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		private static Message Msg(int cmd, params int[] ints)
		{
			Message m = new Message();
			m.cmd = cmd;
			if (ints.Length > 0) m.p_int_1 = ints[0];
			if (ints.Length > 1) m.p_int_2 = ints[1];
			if (ints.Length > 2) m.p_int_3 = ints[2];
			if (ints.Length > 3) m.p_int_4 = ints[3];
			if (ints.Length > 4) m.p_int_5 = ints[4];
			return m;
		}

		private void SendAll(Message m)
		{
			for (int i = 0; i < Seats.Count; i++)
			{
				SendTo(Seats[i], m);
			}
		}

		private static void SendTo(Seat s, Message m)
		{
			if (s.Human && s.Link != null && !s.Link.IsClosed)
			{
				s.Link.Send(m);
			}
		}

		public void Start()
		{
			for (int i = 0; i < Seats.Count; i++)
			{
				Seat s = Seats[i];
				s.Duel = this;
				s.Index = i;
				if (s.Link != null)
				{
					s.Link.Seat = s;
				}
				if (s.Player != null)
				{
					s.Player.Duel = this;
				}
				s.Confirmed = !s.Human;
				Shuffle(s.DeckCards);
			}
			Message start = Msg(2);
			start.p_ll_1 = Ts();
			for (int i = 0; i < Seats.Count; i++)
			{
				start.duelists.Add(Duelist(Seats[i]));
			}
			SendAll(start);
			Message phase = Msg(3, 0);
			phase.p_ll_1 = Ts();
			SendAll(phase);
			Phase = 0;
			for (int i = 0; i < Seats.Count; i++)
			{
				Draw(Seats[i], i == 0 ? 3 : 4);
			}
			CheckAllConfirmed();
		}

		private protoDuelist Duelist(Seat s)
		{
			protoDuelist d = new protoDuelist();
			d.duelist_id = s.Uid;
			d.id_in_duel = s.Index;
			d.init_life = s.MaxHp;
			d.card_num = s.DeckCards.Count + s.Hand.Count;
			d.hero_id = s.Hero;
			d.avatar = s.Avatar;
			d.skill_id = s.Skill;
			d.duelist_type = s.Human ? 0 : 1;
			d.card_back = s.CardBack;
			d.ladder_level = s.LadderLevel;
			d.username = s.Name ?? "";
			return d;
		}

		private void Shuffle(List<int> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = iRandom.Next(i + 1);
				int t = list[i];
				list[i] = list[j];
				list[j] = t;
			}
		}

		/// <summary>Draws n cards: the owner sees their templates, the other seat a hidden card (id 0).</summary>
		private void Draw(Seat s, int n)
		{
			List<DuelCard> drawn = new List<DuelCard>();
			for (int i = 0; i < n && !Ended; i++)
			{
				if (s.DeckCards.Count == 0)
				{
					s.Fatigue++;
					s.Hp -= s.Fatigue;
					SendAll(Msg(17, s.Index, s.Fatigue, s.Hp));
					CheckDeaths();
					continue;
				}
				DuelCard c = NewCard(s, s.DeckCards[0]);
				s.DeckCards.RemoveAt(0);
				if (s.Hand.Count >= HAND_MAX)
				{
					s.Grave.Add(c);
					SendAll(Msg(50, s.Index, c.MatchId, c.Template));
					continue;
				}
				s.Hand.Add(c);
				drawn.Add(c);
			}
			if (drawn.Count == 0)
			{
				return;
			}
			for (int v = 0; v < Seats.Count; v++)
			{
				Message m = Msg(4, s.Index);
				for (int i = 0; i < drawn.Count; i++)
				{
					protoObject o = new protoObject();
					o.card_index = drawn[i].MatchId;
					o.card_id = v == s.Index ? drawn[i].Template : 0;
					m.objects.Add(o);
				}
				SendTo(Seats[v], m);
			}
		}

		private DuelCard NewCard(Seat s, int template)
		{
			DuelCard c = new DuelCard();
			c.MatchId = iNextId++;
			c.Template = template;
			c.Owner = s.Index;
			c.Row = Server.Data.Card(template) ?? new CardRow();
			c.Att = c.Row.Attack;
			c.Hp = c.Row.Hp;
			c.MaxHp = c.Row.Hp;
			iCards[c.MatchId] = c;
			return c;
		}

		public void Handle(Seat s, Message m)
		{
			// A packet sent for another side (a scripted engine's own opponent) is not this seat's move.
			if (Ended || (m.uid != 0 && m.uid != s.Uid))
			{
				return;
			}
			switch (m.cmd)
			{
				case 5: Redraw(s); break;
				case 56: s.Confirmed = true; CheckAllConfirmed(); break;
				case 8: Cast(s, m.p_int_1, m.p_int_2); break;
				case 12: Attack(s, m.p_int_1, m.p_int_2); break;
				case 33: Act(s, m.p_int_1); break;
				case 39: HeroSkill(s, m.p_int_2); break;
				case 7: EndTurn(s); break;
				case 46: Finish(s, 4); break;
			}
		}

		private void Redraw(Seat s)
		{
			if (Phase != 0 || s.Confirmed || s.Redraws <= 0)
			{
				Message e = Msg(5, s.Index, s.Redraws);
				e.succ = EB_CANNOT_ACT;
				SendTo(s, e);
				return;
			}
			int n = s.Hand.Count;
			for (int i = 0; i < s.Hand.Count; i++)
			{
				s.DeckCards.Add(s.Hand[i].Template);
				iCards.Remove(s.Hand[i].MatchId);
			}
			s.Hand.Clear();
			Shuffle(s.DeckCards);
			s.Redraws--;
			SendAll(Msg(5, s.Index, s.Redraws));
			Draw(s, n);
		}

		private void CheckAllConfirmed()
		{
			if (Phase != 0 || Ended)
			{
				return;
			}
			for (int i = 0; i < Seats.Count; i++)
			{
				if (!Seats[i].Confirmed)
				{
					return;
				}
			}
			BeginTurn(Seats[0]);
		}

		/// <summary>Phase 1, turn start, mana, phase 2, a draw, phase 3; a plain seat then attacks, plays its creatures and passes.</summary>
		private void BeginTurn(Seat s)
		{
			Turn = s.Index;
			TurnCount++;
			s.MaxMana = Math.Min(10, s.MaxMana + 1);
			s.Mana = s.MaxMana;
			s.SkillCooldown = 0;
			s.HeroActs = s.HeroAtt > 0 ? 1 : 0;
			Message p1 = Msg(3, 1);
			p1.p_ll_1 = Ts();
			SendAll(p1);
			SendAll(Msg(6, s.Index));
			SendAll(Msg(47, s.Index, 0));
			SendAll(Msg(11, s.Index, s.MaxMana, s.Mana));
			for (int i = 0; i < s.Board.Count; i++)
			{
				DuelCard c = s.Board[i];
				c.Sick = false;
				c.Acts = 1;
				SendAll(Msg(15, s.Index, c.MatchId, c.Template, c.Acts, 0));
			}
			if (s.HeroAtt > 0)
			{
				SendAll(Msg(15, s.Index, s.HeroId, 0, s.HeroActs, 0));
			}
			Message p2 = Msg(3, 2);
			p2.p_ll_1 = Ts();
			SendAll(p2);
			Draw(s, 1);
			if (Ended)
			{
				return;
			}
			Phase = 3;
			Message p3 = Msg(3, 3);
			p3.p_ll_1 = Ts();
			SendAll(p3);
			if (!s.Human)
			{
				// Its creatures that can attack hit the other hero (so none stays back to defend it), then it casts.
				for (int i = s.Board.Count - 1; i >= 0 && !Ended; i--)
				{
					if (i < s.Board.Count && s.Board[i].Acts > 0 && s.Board[i].Att > 0)
					{
						Attack(s, s.Board[i].MatchId, Other(s).HeroId);
					}
				}
				for (int i = s.Hand.Count - 1; i >= 0 && !Ended; i--)
				{
					DuelCard c = s.Hand[i];
					if (c.Row.BaseType == 0 && c.Row.Price <= s.Mana && s.Board.Count < BOARD_MAX)
					{
						Cast(s, c.MatchId, 0x10000000);
					}
				}
				EndTurn(s);
			}
		}

		private void EndTurn(Seat s)
		{
			if (Turn != s.Index || Phase != 3)
			{
				Message e = Msg(7, s.Index);
				e.succ = EB_NOT_YOUR_TURN;
				SendTo(s, e);
				return;
			}
			Message end = Msg(7, s.Index);
			SendAll(end);
			Message p4 = Msg(3, 4);
			p4.p_ll_1 = Ts();
			SendAll(p4);
			Phase = 4;
			BeginTurn(Other(s));
		}

		private bool MyTurn(Seat s)
		{
			return !Ended && Turn == s.Index && Phase == 3;
		}

		private void Cast(Seat s, int src, int tgt)
		{
			DuelCard c = Card(src);
			int err = 0;
			if (!MyTurn(s))
			{
				err = EB_NOT_YOUR_TURN;
			}
			else if (c == null || !s.Hand.Contains(c))
			{
				err = EB_NOT_IN_HAND;
			}
			else if (c.Row.Price > s.Mana)
			{
				err = EB_MANA;
			}
			else if (c.Row.BaseType == 0 && s.Board.Count >= BOARD_MAX)
			{
				err = EB_BOARD_FULL;
			}
			else if (MissesTarget(c.Row, tgt))
			{
				err = EB_TARGET;
			}
			if (err != 0)
			{
				Message e = Msg(8, s.Index, src, c != null ? c.Template : 0);
				e.uid = s.Uid;
				e.succ = err;
				SendTo(s, e);
				return;
			}
			s.Hand.Remove(c);
			s.Mana -= c.Row.Price;
			s.Played.Add(c.Row);
			Message cast = Msg(8, s.Index, c.MatchId, c.Template);
			cast.uid = s.Uid;
			SendAll(cast);
			SendAll(Msg(11, s.Index, s.MaxMana, s.Mana));
			if (c.Row.BaseType == 0)
			{
				c.Sick = true;
				c.Acts = 0;
				s.Board.Add(c);
				SendAll(Msg(9, s.Index, c.MatchId, s.Board.Count - 1));
				SendAll(Msg(10, c.MatchId, c.Att, c.Hp, c.MaxHp, 0));
				SendAll(Msg(15, s.Index, c.MatchId, c.Template, 0, 0));
			}
			else if (c.Row.BaseType == 1 && c.Row.BaseType1 == 1)
			{
				// Armour: its defence (v2) takes damage meant for the hero until it breaks.
				if (s.Armor != null)
				{
					ToGrave(s, s.Armor, 29);
				}
				s.Armor = c;
				c.Hp = Math.Max(1, c.Row.Hp);
				SendAll(Msg(30, s.Index, c.MatchId, 1));
			}
			else if (c.Row.BaseType == 1)
			{
				// Weapon: the hero attacks with v1, v2 attacks (durability) in all.
				if (s.Weapon != null)
				{
					ToGrave(s, s.Weapon, 29);
				}
				s.Weapon = c;
				c.Hp = Math.Max(1, c.Row.Hp);
				s.HeroAtt = c.Row.Attack;
				s.HeroActs = s.HeroAtt > 0 ? 1 : 0;
				SendAll(Msg(30, s.Index, c.MatchId, 0));
				SendAll(Msg(10, s.HeroId, s.HeroAtt, s.Hp, s.MaxHp, s.HeroActs));
			}
			else
			{
				SendAll(Msg(44, s.Index, c.MatchId, c.Template, 1));
				SendAll(Msg(55, s.Index, c.MatchId, c.Template));
				Effect(s, c.MatchId, c.Template, c.Row, tgt);
				SendAll(Msg(45, s.Index, c.MatchId, c.Template, 1));
				ToGrave(s, c, 24);
				CheckDeaths();
			}
		}

		private Seat HeroAt(int id)
		{
			for (int i = 0; i < Seats.Count; i++)
			{
				if (Seats[i].HeroId == id)
				{
					return Seats[i];
				}
			}
			return null;
		}

		/// <summary>Damage and healing need a hero or a card on a board as their target.</summary>
		private bool MissesTarget(CardRow row, int tgt)
		{
			DuelCard t = Card(tgt);
			return (row.Skill == 1 || row.Skill == 2) && HeroAt(tgt) == null && (t == null || !Seats[t.Owner].Board.Contains(t));
		}

		/// <summary>
		/// A spell's or the hero skill's first skill entry, inside the effect the caller opened: v1 damage
		/// (SM_EFFECTDAMAGE) or healing (SM_HEAL) on the target, then its state; or v1 cards drawn.
		/// </summary>
		private void Effect(Seat s, int src, int src_temp, CardRow row, int tgt)
		{
			if (row.Skill == 3)
			{
				Draw(s, row.Attack);
				return;
			}
			if (row.Skill != 1 && row.Skill != 2)
			{
				return;
			}
			Seat hero = HeroAt(tgt);
			DuelCard t = Card(tgt);
			int tgt_temp = hero != null ? 0 : t.Template;
			int hp = hero != null ? hero.Hp : t.Hp;
			int max = hero != null ? hero.MaxHp : t.MaxHp;
			if (row.Skill == 1)
			{
				int dealt = hero != null ? Shield(hero, row.Attack) : row.Attack;
				Message hit = Msg(19, src, src_temp, tgt, tgt_temp, dealt);
				hit.p_ll_2 = dealt;
				SendAll(hit);
				hp -= dealt;
			}
			else
			{
				int healed = Math.Max(0, Math.Min(row.Attack, max - hp));
				SendAll(Msg(35, s.Index, tgt, tgt_temp, healed));
				hp += healed;
			}
			if (hero != null)
			{
				hero.Hp = hp;
				SendAll(Msg(10, tgt, hero.HeroAtt, hp, max, Turn == hero.Index ? hero.HeroActs : 0));
			}
			else
			{
				t.Hp = hp;
				SendAll(Msg(10, tgt, t.Att, hp, max, Turn == t.Owner ? t.Acts : 0));
			}
		}

		/// <summary>Card to its owner's grave (cmd 24 spell end, 29 armour removed, 16 creature death).</summary>
		private void ToGrave(Seat s, DuelCard c, int cmd)
		{
			s.Board.Remove(c);
			if (s.Weapon == c)
			{
				s.Weapon = null;
				s.HeroAtt = 0;
				s.HeroActs = 0;
			}
			if (s.Armor == c)
			{
				s.Armor = null;
			}
			s.Grave.Add(c);
			SendAll(Msg(cmd, s.Index, c.MatchId, c.Template));
		}

		private void Attack(Seat s, int src, int tgt)
		{
			Seat o = Other(s);
			DuelCard a = Card(src);
			DuelCard t = Card(tgt);
			bool hero_attacks = src == s.HeroId;
			bool hits_hero = tgt == o.HeroId;
			int err = 0;
			if (!MyTurn(s))
			{
				err = EB_NOT_YOUR_TURN;
			}
			else if (hero_attacks ? (s.HeroAtt <= 0 || s.HeroActs <= 0) : (a == null || !s.Board.Contains(a) || a.Sick || a.Acts <= 0 || a.Att <= 0))
			{
				err = EB_CANNOT_ACT;
			}
			else if (!hits_hero && (t == null || !o.Board.Contains(t)))
			{
				err = EB_TARGET;
			}
			if (err != 0)
			{
				Message e = Msg(14, src, 0, tgt, 0);
				e.succ = err;
				SendTo(s, e);
				return;
			}
			int src_temp = hero_attacks ? 0 : a.Template;
			int tgt_temp = hits_hero ? 0 : t.Template;
			int power = hero_attacks ? s.HeroAtt : a.Att;
			SendAll(Msg(14, src, src_temp, tgt, tgt_temp));
			int dealt = hits_hero ? Shield(o, power) : power;
			Message hit = Msg(13, src, src_temp, tgt, tgt_temp);
			hit.p_ll_1 = dealt;
			SendAll(hit);
			if (hits_hero)
			{
				o.Hp -= dealt;
			}
			else
			{
				t.Hp -= dealt;
				if (t.Att > 0)
				{
					int back_dealt = hero_attacks ? Shield(s, t.Att) : t.Att;
					Message back = Msg(13, tgt, tgt_temp, src, src_temp);
					back.p_ll_1 = back_dealt;
					SendAll(back);
					if (hero_attacks)
					{
						s.Hp -= back_dealt;
					}
					else
					{
						a.Hp -= back_dealt;
					}
				}
			}
			if (hero_attacks)
			{
				s.HeroActs = 0;
				s.Weapon.Hp--;
				SendAll(Msg(10, s.HeroId, s.HeroAtt, s.Hp, s.MaxHp, 0));
				SendAll(Msg(15, s.Index, s.HeroId, 0, 0, 0));
				if (s.Weapon.Hp <= 0)
				{
					ToGrave(s, s.Weapon, 29);
					SendAll(Msg(10, s.HeroId, 0, s.Hp, s.MaxHp, 0));
				}
				else
				{
					// The weapon's durability label.
					SendAll(Msg(10, s.Weapon.MatchId, s.Weapon.Att, s.Weapon.Hp, s.Weapon.MaxHp, 0));
				}
			}
			else
			{
				a.Acts = 0;
				SendAll(Msg(10, a.MatchId, a.Att, a.Hp, a.MaxHp, 0));
				SendAll(Msg(15, s.Index, a.MatchId, a.Template, 0, 0));
			}
			if (hits_hero)
			{
				SendAll(Msg(10, o.HeroId, o.HeroAtt, o.Hp, o.MaxHp, 0));
			}
			else
			{
				SendAll(Msg(10, t.MatchId, t.Att, t.Hp, t.MaxHp, 0));
			}
			CheckDeaths();
		}

		/// <summary>Damage meant for a hero first wears its armour down; returns what reaches the hero.</summary>
		private int Shield(Seat s, int damage)
		{
			if (s.Armor == null)
			{
				return damage;
			}
			int taken = Math.Min(s.Armor.Hp, damage);
			s.Armor.Hp -= taken;
			if (s.Armor.Hp <= 0)
			{
				ToGrave(s, s.Armor, 29);
			}
			else
			{
				// The armour's defence label.
				SendAll(Msg(10, s.Armor.MatchId, s.Armor.Att, s.Armor.Hp, s.Armor.MaxHp, 0));
			}
			return damage - taken;
		}

		/// <summary>Creatures at 0 hp go to the grave; a hero at 0 hp ends the duel.</summary>
		private void CheckDeaths()
		{
			for (int i = 0; i < Seats.Count; i++)
			{
				Seat s = Seats[i];
				for (int j = s.Board.Count - 1; j >= 0; j--)
				{
					if (s.Board[j].Hp <= 0)
					{
						ToGrave(s, s.Board[j], 16);
					}
				}
			}
			if (Ended)
			{
				return;
			}
			bool dead0 = Seats[0].Hp <= 0;
			bool dead1 = Seats[1].Hp <= 0;
			if (dead0 && dead1)
			{
				Finish(null, 3);
			}
			else if (dead0)
			{
				Finish(Seats[0], 1);
			}
			else if (dead1)
			{
				Finish(Seats[1], 1);
			}
		}

		/// <summary>A board card's own skill: acknowledged with its effect stack; the card has acted.</summary>
		private void Act(Seat s, int src)
		{
			DuelCard c = Card(src);
			if (!MyTurn(s) || c == null || !s.Board.Contains(c) || c.Acts <= 0 || c.Sick)
			{
				Message e = Msg(33, s.Index, src, c != null ? c.Template : 0);
				e.succ = MyTurn(s) ? EB_CANNOT_ACT : EB_NOT_YOUR_TURN;
				SendTo(s, e);
				return;
			}
			c.Acts = 0;
			SendAll(Msg(33, s.Index, c.MatchId, c.Template));
			SendAll(Msg(44, s.Index, c.MatchId, c.Template, 1));
			SendAll(Msg(45, s.Index, c.MatchId, c.Template, 1));
			SendAll(Msg(15, s.Index, c.MatchId, c.Template, 0, 0));
		}

		/// <summary>The hero skill costs its Csv/Skills price once a turn (cooldown 1 until the next turn) and acts as a spell.</summary>
		private void HeroSkill(Seat s, int tgt)
		{
			CardRow skill;
			if (!Server.Data.SkillById.TryGetValue(s.Skill, out skill))
			{
				skill = new CardRow();
				skill.Price = 2;
			}
			int err = 0;
			if (!MyTurn(s))
			{
				err = EB_NOT_YOUR_TURN;
			}
			else if (s.SkillCooldown > 0)
			{
				err = EB_CANNOT_ACT;
			}
			else if (skill.Price > s.Mana)
			{
				err = EB_MANA;
			}
			else if (MissesTarget(skill, tgt))
			{
				err = EB_TARGET;
			}
			if (err != 0)
			{
				Message e = Msg(39, s.Index, s.Skill, tgt, s.SkillCooldown);
				e.succ = err;
				SendTo(s, e);
				return;
			}
			s.Mana -= skill.Price;
			s.SkillCooldown = 1;
			SendAll(Msg(39, s.Index, s.Skill, tgt, s.SkillCooldown));
			SendAll(Msg(11, s.Index, s.MaxMana, s.Mana));
			SendAll(Msg(44, s.Index, s.HeroId, 0, 1));
			// As after a cast: the client keeps the effect's actions only once confirmed, and a creature cast
			// before (which opens no effect) leaves its cast mark for the next one.
			SendAll(Msg(55, s.Index, s.HeroId, 0));
			Effect(s, s.HeroId, 0, skill, tgt);
			SendAll(Msg(45, s.Index, s.HeroId, 0, 1));
			CheckDeaths();
		}

		/// <summary>state 1: the given seat's hero died; 4: it surrendered or gave up; 3: a draw (seat null).</summary>
		public void Finish(Seat loser, int state)
		{
			if (Ended)
			{
				return;
			}
			Ended = true;
			Phase = 5;
			Seat winner = loser != null ? Other(loser) : null;
			Server.FinishDuel(this, winner, loser, state);
		}

		/// <summary>A seat's match connection closed: the duel waits for CM_REENTER (or a give-up from the lobby).</summary>
		public void Leave(Seat s, Link link)
		{
			if (s.Link != link)
			{
				return;
			}
			s.Link = null;
			if (Ended)
			{
				return;
			}
			Server.MarkBroken(s);
			if (Phase == 0)
			{
				s.Confirmed = true;
				CheckAllConfirmed();
			}
		}

		/// <summary>CM_REENTER: the seat gets a new connection and the whole duel (SM_REMATCH).</summary>
		public void Rejoin(Seat s, Link link)
		{
			s.Link = link;
			link.Seat = s;
			s.Player.Duel = this;
			Message m = new Message();
			m.cmd = 58;
			m.p_ll_1 = Ts();
			protoRestoreDuel rd = new protoRestoreDuel();
			rd.phase = Phase;
			rd.duel_type = Kind;
			rd.whose_turn = Turn;
			for (int i = 0; i < Seats.Count; i++)
			{
				rd.duelist.Add(Restore(Seats[i], Seats[i] == s));
			}
			protoRestoreCard none = new protoRestoreCard();
			none.card_index = -1;
			rd.global_enchant = none;
			m.restore_duel = rd;
			link.Send(m);
		}

		private protoRestoreDuelist Restore(Seat s, bool own)
		{
			protoRestoreDuelist d = new protoRestoreDuelist();
			d.uid = s.Uid;
			d.duel_id = s.Index;
			d.hero_id = s.Hero;
			d.skill_id = s.Skill;
			d.avatar = s.Avatar;
			d.user_name = s.Name ?? "";
			d.param_1 = s.LadderLevel;
			d.card_back = s.CardBack;
			d.mana_limit = s.MaxMana;
			d.mana = s.Mana;
			d.deck_size = s.DeckCards.Count;
			protoRestoreCard hero = new protoRestoreCard();
			hero.card_index = s.HeroId;
			hero.card_id = s.Hero;
			hero.life = s.Hp;
			hero.life_limit = s.MaxHp;
			hero.power = s.HeroAtt;
			hero.action_limit = s.HeroActs;
			hero.skill_limit = s.SkillCooldown;
			d.hero.Add(hero);
			for (int i = 0; i < s.Hand.Count; i++)
			{
				protoRestoreCard c = RestoreCard(s.Hand[i]);
				if (!own)
				{
					c.card_id = 0;
				}
				d.hand.Add(c);
			}
			for (int i = 0; i < s.Board.Count; i++)
			{
				d.creature.Add(RestoreCard(s.Board[i]));
			}
			if (s.Weapon != null)
			{
				d.equipment.Add(RestoreCard(s.Weapon));
			}
			if (s.Armor != null)
			{
				d.equipment.Add(RestoreCard(s.Armor));
			}
			for (int i = 0; i < s.Grave.Count; i++)
			{
				d.grave.Add(RestoreCard(s.Grave[i]));
			}
			return d;
		}

		private static protoRestoreCard RestoreCard(DuelCard c)
		{
			protoRestoreCard r = new protoRestoreCard();
			r.card_index = c.MatchId;
			r.card_id = c.Template;
			r.life = c.Hp;
			r.life_limit = c.MaxHp;
			r.power = c.Att;
			r.action_limit = c.Acts;
			r.summon_sick = c.Sick ? 1 : 0;
			return r;
		}
	}
}
