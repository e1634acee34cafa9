/*
 * Reads the game data from CSV text files into typed rows and lookup maps. Table.Load parses a
 * whole file with ReadCsv and takes the first row as the header. ReadCsv handles quoted cells,
 * doubled quotes, LF or CRLF line ends and a byte order mark, and it drops blank lines. A missing
 * file gives an empty table, so the matching rows stay empty. Tables.Load runs one loader per
 * file, and each loader finds its columns by header name, ignoring case. A missing column reads as
 * an empty cell, so the field keeps the default passed to ToInt. ToInt tries a whole number first,
 * then a decimal rounded up, so "2.1" gives 3. List cells are split on commas, pipes, semicolons
 * or colons, and parts that are not numbers are dropped. The loaders that read an id skip rows
 * whose id comes out 0, and most of them also skip negative ids. Cards keep the first row for a
 * repeated id, while the other maps keep the last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
	public class Reward
	{
		public int Type;
		public int SubType;
		public int Amount;

		public Reward(int type, int sub_type, int amount)
		{
			Type = type;
			SubType = sub_type;
			Amount = amount;
		}

		/// <summary>`type,subtype,amount|...`; malformed entries are skipped.</summary>
		public static List<Reward> Parse(string text)
		{
			List<Reward> list = new List<Reward>();
			if (string.IsNullOrEmpty(text))
			{
				return list;
			}
			string[] items = text.Split('|');
			for (int i = 0; i < items.Length; i++)
			{
				string[] v = items[i].Split(',');
				if (v.Length < 3)
				{
					continue;
				}
				list.Add(new Reward(Table.ToInt(v[0], 0), Table.ToInt(v[1], 0), Table.ToInt(v[2], 0)));
			}
			return list;
		}

		public static string Join(List<Reward> list)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
				{
					sb.Append('|');
				}
				sb.Append(list[i].Type).Append(',').Append(list[i].SubType).Append(',').Append(list[i].Amount);
			}
			return sb.ToString();
		}
	}

	/// <summary>One CSV data file (Resources/Csv/Name.txt): a header row of column names, then rows.</summary>
	public class Table
	{
		public string[] Header = new string[0];
		public List<string[]> Rows = new List<string[]>();

		public static Table Load(string path)
		{
			Table t = new Table();
			if (!File.Exists(path))
			{
				return t;
			}
			List<string[]> rows = ReadCsv(File.ReadAllText(path, Encoding.UTF8));
			if (rows.Count == 0)
			{
				return t;
			}
			t.Header = rows[0];
			for (int i = 1; i < rows.Count; i++)
			{
				t.Rows.Add(rows[i]);
			}
			return t;
		}

		public int Col(string name)
		{
			for (int i = 0; i < Header.Length; i++)
			{
				if (string.Equals(Header[i].Trim(), name, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>The first of the named columns that exists, else the fallback position (-1: none).</summary>
		public int Col(string[] names, int fallback)
		{
			for (int i = 0; i < names.Length; i++)
			{
				int c = Col(names[i]);
				if (c >= 0)
				{
					return c;
				}
			}
			return fallback;
		}

		public static string Cell(string[] row, int col)
		{
			if (col < 0 || col >= row.Length)
			{
				return "";
			}
			return row[col].Trim();
		}

		public static int ToInt(string s, int def)
		{
			if (s == null)
			{
				return def;
			}
			s = s.Trim();
			int v;
			if (int.TryParse(s, out v))
			{
				return v;
			}
			float f;
			if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
			{
				return (int)Math.Ceiling(f);
			}
			return def;
		}

		public static List<int> ToInts(string s)
		{
			List<int> list = new List<int>();
			if (string.IsNullOrEmpty(s))
			{
				return list;
			}
			string[] v = s.Split(new char[] { ',', '|', ';', ':' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < v.Length; i++)
			{
				int n;
				if (int.TryParse(v[i].Trim(), out n))
				{
					list.Add(n);
				}
			}
			return list;
		}

		/// <summary>Comma separated rows, double quotes allowed (a doubled quote inside is one quote).</summary>
		public static List<string[]> ReadCsv(string text)
		{
			List<string[]> rows = new List<string[]>();
			List<string> row = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			bool any = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c == '"')
					{
						if (i + 1 < text.Length && text[i + 1] == '"')
						{
							cell.Append('"');
							i++;
						}
						else
						{
							quoted = false;
						}
					}
					else
					{
						cell.Append(c);
					}
					continue;
				}
				if (c == '"')
				{
					quoted = true;
					any = true;
				}
				else if (c == ',')
				{
					row.Add(cell.ToString());
					cell.Length = 0;
					any = true;
				}
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					if (any || cell.Length > 0)
					{
						row.Add(cell.ToString());
						rows.Add(row.ToArray());
					}
					row.Clear();
					cell.Length = 0;
					any = false;
				}
				else if (c != '\uFEFF')
				{
					cell.Append(c);
					any = true;
				}
			}
			if (any || cell.Length > 0)
			{
				row.Add(cell.ToString());
				rows.Add(row.ToArray());
			}
			return rows;
		}
	}

	public class CardRow
	{
		public int Id;
		public string Name = "";
		public int Quality;
		public int Limit;
		public int BaseType;
		public int BaseType1;
		public int Price;
		public int Attack;
		public int Hp;
		// The first skill entry's kind: 0 creature or equipment; a spell or hero skill 1 deals v1 (Attack) damage, 2 restores v1 health, 3 draws v1 cards.
		public int Skill;
		public int Role;
		public int Side;

		/// <summary>What the deck editor lets a deck of hero h hold: role 0 or h, side 0 or (h-1)/2+1.</summary>
		public bool FitsHero(int h)
		{
			return (Role == 0 || Role == h) && (Side == 0 || Side == (h - 1) / 2 + 1);
		}

		/// <summary>A card a player can own and put in a deck (extra cards and limit 0 excluded).</summary>
		public bool Collectible
		{
			get { return Limit > 0 && !(BaseType == 0 && BaseType1 == 1); }
		}
	}

	public class ShopRow
	{
		public int Id;
		public int Parent;
		public int Type;
		public int Price;
		public int Count;
		public List<Reward> Rewards = new List<Reward>();

		/// <summary>Low nibble, else bits 4-7, as ShopUI reads it.</summary>
		public int PriceKind
		{
			get
			{
				int k = Type & 0xF;
				if (k == 0)
				{
					k = (Type & 0xF0) >> 4;
				}
				return k;
			}
		}
	}

	public class ComposeRow
	{
		public int FormatId;
		public int Result;
		public List<Reward> Request = new List<Reward>();
		public int FriendCardTimes;
	}

	public class HeroRow
	{
		public int Id;
		public string Name = "";
		public List<int> Skills = new List<int>();
	}

	public class StoryRow
	{
		public int Id;
		public int ParentId;
		public int Type;
		public int Ticket;
		public List<Reward> Rewards = new List<Reward>();

		public List<int> SubIds = new List<int>();

		public bool IsMenu
		{
			get { return (Type & 0xF0000) == 0x10000; }
		}

		/// <summary>A playable stage: not a menu, a chapter node (0x200) or a special stage (513).</summary>
		public bool IsStage
		{
			get { return !IsMenu && Type != 0x200 && Type != 513; }
		}
	}

	/// <summary>An event (Csv/Events) or a daily quest (Csv/Quests): steps of progress, each with its rewards.</summary>
	public class GoalRow
	{
		public int Id;
		public string Name = "";
		public List<int> Steps = new List<int>();
		public List<List<Reward>> Rewards = new List<List<Reward>>();
		public int Kind;
		public int Param;
		public List<int> StepParams = new List<int>();
	}

	/// <summary>The game data the stand-in needs, read from Resources/Csv by column name.</summary>
	public class Tables
	{
		public List<CardRow> Cards = new List<CardRow>();
		public Dictionary<int, CardRow> CardById = new Dictionary<int, CardRow>();
		public Dictionary<int, CardRow> SkillById = new Dictionary<int, CardRow>();
		public List<HeroRow> Heroes = new List<HeroRow>();
		public Dictionary<int, ShopRow> Shop = new Dictionary<int, ShopRow>();
		public Dictionary<int, ComposeRow> ComposeByFormat = new Dictionary<int, ComposeRow>();
		public Dictionary<int, ComposeRow> ComposeByCard = new Dictionary<int, ComposeRow>();
		public Dictionary<int, List<Reward>> Decompose = new Dictionary<int, List<Reward>>();
		public Dictionary<int, StoryRow> Storys = new Dictionary<int, StoryRow>();
		public List<StoryRow> Specials = new List<StoryRow>();
		public List<GoalRow> Events = new List<GoalRow>();
		public List<GoalRow> Quests = new List<GoalRow>();
		public List<int> VipExp = new List<int>();
		public List<int> VipDeckMax = new List<int>();
		public List<int> LevelExp = new List<int>();
		public Dictionary<string, List<Reward>> Rewards = new Dictionary<string, List<Reward>>();

		public static Tables Load(string resources)
		{
			Tables t = new Tables();
			string csv = Path.Combine(resources ?? "", "Csv");
			t.Cards = LoadCards(Table.Load(Path.Combine(csv, "Cards.txt")), t.CardById);
			LoadCards(Table.Load(Path.Combine(csv, "Skills.txt")), t.SkillById);
			t.LoadHeroes(Table.Load(Path.Combine(csv, "Heroes.txt")));
			t.LoadShop(Table.Load(Path.Combine(csv, "Shop.txt")));
			t.LoadCompose(Table.Load(Path.Combine(csv, "Compose.txt")));
			t.LoadDecompose(Table.Load(Path.Combine(csv, "Decompose.txt")));
			t.LoadStorys(Table.Load(Path.Combine(csv, "Storys.txt")));
			t.Events = LoadGoals(Table.Load(Path.Combine(csv, "Events.txt")));
			t.Quests = LoadGoals(Table.Load(Path.Combine(csv, "Quests.txt")));
			t.LoadVip(Table.Load(Path.Combine(csv, "Vip.txt")));
			t.LoadLevels(Table.Load(Path.Combine(csv, "LevelSet.txt")));
			Table rewards = Table.Load(Path.Combine(csv, "Rewards.txt"));
			for (int i = 0; i < rewards.Rows.Count; i++)
			{
				t.Rewards[Table.Cell(rewards.Rows[i], rewards.Col("key"))] = Reward.Parse(Table.Cell(rewards.Rows[i], rewards.Col("rewards")));
			}
			return t;
		}

		public CardRow Card(int id)
		{
			CardRow c;
			CardById.TryGetValue(id, out c);
			return c;
		}

		public HeroRow Hero(int id)
		{
			for (int i = 0; i < Heroes.Count; i++)
			{
				if (Heroes[i].Id == id)
				{
					return Heroes[i];
				}
			}
			return null;
		}

		public int FirstHeroId
		{
			get { return Heroes.Count > 0 ? Heroes[0].Id : 1; }
		}

		public int VipLevel(int exp)
		{
			int level = 0;
			for (int i = 0; i < VipExp.Count; i++)
			{
				if (exp >= VipExp[i])
				{
					level = i;
				}
			}
			return level;
		}

		public int DeckSlots(int vip_level)
		{
			if (vip_level >= 0 && vip_level < VipDeckMax.Count && VipDeckMax[vip_level] > 0)
			{
				return VipDeckMax[vip_level];
			}
			return 4;
		}

		/// <summary>Cards.txt, or Skills.txt (the hero skills, the same columns).</summary>
		private static List<CardRow> LoadCards(Table t, Dictionary<int, CardRow> by_id)
		{
			List<CardRow> list = new List<CardRow>();
			int cId = t.Col("id"), cName = t.Col("name"), cQuality = t.Col("quality"), cLimit = t.Col("limit");
			int cBase = t.Col("baseType"), cBase1 = t.Col("baseType1"), cPrice = t.Col("price"), cSkills = t.Col("skills");
			int cRole = t.Col("role"), cSide = t.Col("side");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				string[] r = t.Rows[i];
				CardRow c = new CardRow();
				c.Id = Table.ToInt(Table.Cell(r, cId), 0);
				if (c.Id <= 0 || by_id.ContainsKey(c.Id))
				{
					continue;
				}
				c.Name = Table.Cell(r, cName);
				c.Quality = Table.ToInt(Table.Cell(r, cQuality), 0);
				c.Limit = Table.ToInt(Table.Cell(r, cLimit), 0);
				c.BaseType = Table.ToInt(Table.Cell(r, cBase), 0);
				c.BaseType1 = Table.ToInt(Table.Cell(r, cBase1), 0);
				c.Price = Table.ToInt(Table.Cell(r, cPrice), 0);
				c.Role = Table.ToInt(Table.Cell(r, cRole), 0);
				c.Side = Table.ToInt(Table.Cell(r, cSide), 0);
				// skills = id:v1:v2:v3:bits;... and for creatures and equipment v1 = attack, v2 = hp.
				string[] skills = Table.Cell(r, cSkills).Split(';');
				string[] first = skills[0].Split(':');
				if (first.Length >= 3)
				{
					c.Skill = Table.ToInt(first[0], 0);
					c.Attack = Table.ToInt(first[1], 0);
					c.Hp = Table.ToInt(first[2], 0);
				}
				list.Add(c);
				by_id[c.Id] = c;
			}
			return list;
		}

		private void LoadHeroes(Table t)
		{
			int cId = t.Col("id"), cName = t.Col("name"), cSkills = t.Col("skills");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				HeroRow h = new HeroRow();
				h.Id = Table.ToInt(Table.Cell(t.Rows[i], cId), 0);
				if (h.Id <= 0)
				{
					continue;
				}
				h.Name = Table.Cell(t.Rows[i], cName);
				// A row may carry the skills in one quoted cell or spread over the trailing cells.
				for (int c = cSkills; c >= 0 && c < t.Rows[i].Length; c++)
				{
					h.Skills.AddRange(Table.ToInts(t.Rows[i][c]));
				}
				Heroes.Add(h);
			}
		}

		private void LoadShop(Table t)
		{
			int cId = t.Col("merchandiseId"), cParent = t.Col("parent"), cType = t.Col("type"), cPrice = t.Col("price");
			int cCount = t.Col("count"), cRewards = t.Col("rewards");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				string[] r = t.Rows[i];
				ShopRow s = new ShopRow();
				s.Id = Table.ToInt(Table.Cell(r, cId), 0);
				if (s.Id <= 0)
				{
					continue;
				}
				s.Parent = Table.ToInt(Table.Cell(r, cParent), 0);
				s.Type = Table.ToInt(Table.Cell(r, cType), 0);
				s.Price = Table.ToInt(Table.Cell(r, cPrice), 0);
				s.Count = Table.ToInt(Table.Cell(r, cCount), 1);
				s.Rewards = Reward.Parse(Table.Cell(r, cRewards));
				Shop[s.Id] = s;
			}
		}

		private void LoadCompose(Table t)
		{
			int cId = t.Col("formatID"), cResult = t.Col("resultCardTId"), cRequest = t.Col("requestItem"), cTimes = t.Col("friendCardTimes");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				string[] r = t.Rows[i];
				ComposeRow c = new ComposeRow();
				c.FormatId = Table.ToInt(Table.Cell(r, cId), 0);
				c.Result = Table.ToInt(Table.Cell(r, cResult), 0);
				if (c.Result <= 0)
				{
					continue;
				}
				c.Request = Reward.Parse(Table.Cell(r, cRequest));
				c.FriendCardTimes = Table.ToInt(Table.Cell(r, cTimes), 0);
				ComposeByFormat[c.FormatId] = c;
				ComposeByCard[c.Result] = c;
			}
		}

		private void LoadDecompose(Table t)
		{
			int cQuality = t.Col("quality"), cRewards = t.Col("rewards");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				Decompose[Table.ToInt(Table.Cell(t.Rows[i], cQuality), 0)] = Reward.Parse(Table.Cell(t.Rows[i], cRewards));
			}
		}

		private void LoadStorys(Table t)
		{
			// BaseGameInstance.CreateItem fixes the positions; names are used when the header has them.
			int cId = t.Col(new string[] { "id" }, 0), cParent = t.Col(new string[] { "parentId" }, 1);
			int cType = t.Col(new string[] { "type" }, 2), cTicket = t.Col(new string[] { "ticket" }, 8);
			int cRewards = t.Col(new string[] { "rewards" }, 11), cSub = t.Col(new string[] { "instLimit" }, 7);
			for (int i = 0; i < t.Rows.Count; i++)
			{
				string[] r = t.Rows[i];
				StoryRow s = new StoryRow();
				s.Id = Table.ToInt(Table.Cell(r, cId), 0);
				if (s.Id == 0)
				{
					continue;
				}
				s.ParentId = Table.ToInt(Table.Cell(r, cParent), -1);
				s.Type = Table.ToInt(Table.Cell(r, cType), 0);
				if (!s.IsMenu)
				{
					s.Ticket = Table.ToInt(Table.Cell(r, cTicket), 0);
					s.Rewards = Reward.Parse(Table.Cell(r, cRewards));
				}
				if (s.Type == 513)
				{
					// A special stage lists its enemy stages (subId) in the instLimit column.
					s.SubIds = Table.ToInts(Table.Cell(r, cSub));
					Specials.Add(s);
				}
				Storys[s.Id] = s;
			}
		}

		private static List<GoalRow> LoadGoals(Table t)
		{
			List<GoalRow> list = new List<GoalRow>();
			int cId = t.Col("id"), cName = t.Col("name");
			int cSteps = t.Col(new string[] { "stepProgressMax", "progressMax", "target" }, -1);
			int cRewards = t.Col(new string[] { "reward", "rewards" }, -1);
			int cKind = t.Col("kind"), cParam = t.Col("param"), cStepParams = t.Col("stepParamMax");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				string[] r = t.Rows[i];
				GoalRow g = new GoalRow();
				g.Id = Table.ToInt(Table.Cell(r, cId), 0);
				if (g.Id <= 0)
				{
					continue;
				}
				g.Name = Table.Cell(r, cName);
				g.Steps = Table.ToInts(Table.Cell(r, cSteps));
				if (g.Steps.Count == 0)
				{
					g.Steps.Add(1);
				}
				string[] groups = Table.Cell(r, cRewards).Split('/');
				for (int j = 0; j < groups.Length; j++)
				{
					g.Rewards.Add(Reward.Parse(groups[j]));
				}
				g.Kind = Table.ToInt(Table.Cell(r, cKind), 0);
				g.Param = Table.ToInt(Table.Cell(r, cParam), 0);
				g.StepParams = Table.ToInts(Table.Cell(r, cStepParams));
				list.Add(g);
			}
			return list;
		}

		private void LoadVip(Table t)
		{
			int cLevel = t.Col("Level"), cExp = t.Col("Exp"), cDeck = t.Col("DeckMax");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				int level = Table.ToInt(Table.Cell(t.Rows[i], cLevel), i);
				while (VipExp.Count <= level)
				{
					VipExp.Add(int.MaxValue);
					VipDeckMax.Add(0);
				}
				VipExp[level] = Table.ToInt(Table.Cell(t.Rows[i], cExp), 0);
				VipDeckMax[level] = Table.ToInt(Table.Cell(t.Rows[i], cDeck), 0);
			}
			if (VipExp.Count > 0)
			{
				VipExp[0] = 0;
			}
		}

		private void LoadLevels(Table t)
		{
			int cExp = t.Col("exp");
			for (int i = 0; i < t.Rows.Count; i++)
			{
				LevelExp.Add(Table.ToInt(Table.Cell(t.Rows[i], cExp), 0));
			}
		}
	}
}
