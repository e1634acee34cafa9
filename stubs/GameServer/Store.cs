/*
 * Holds each player's saved state as plain mutable records (login names, decks, mails, friend
 * requests and messages, hero and ladder progress) plus the Player that owns them, which also
 * keeps its live Link and Duel references. Player's lookups scan their lists and return null when
 * nothing matches; AddCard removes a card's entry once its count falls to zero or below, so
 * CardCount then reports 0. Status needs both MatchLink and Duel for 3, and only Lobby for 2.
 */
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// A login name: a named account (with password), a third-party account written `id@suffix`,
	/// or a device id (visitor). Each points at one player.
	/// </summary>
	public class Account
	{
		public string Name;
		public string Password;
		public long Uid;
		public int Platform;		// 0 named or visitor, else the third-party service
		public bool IsDevice;
	}

	public class PlayerDeck
	{
		public int Id;
		public string Name = "";
		public int Hero;
		public List<int> Cards = new List<int>();
		public int Available;
		public bool Empty = true;
	}

	public class PrizeMail
	{
		public long Id;
		public int Type;
		public int SubType;
		public string Title = "";
		public string Body = "";
		public int Param1;
		public int Param2;
		public long Time;
		public List<Reward> Items = new List<Reward>();
	}

	public class FriendApply
	{
		public long From;
		public long Time;
	}

	public class FriendMessage
	{
		public long From;
		public long To;
		public string Name = "";
		public string Body = "";
		public long Time;
	}

	public class HeroState
	{
		public int Id;
		public int Level = 1;
		public int Exp;
		public int Wins;
		public int Losses;
		public int Draws;
		public List<int> Skills = new List<int>();
	}

	public class LadderState
	{
		public int Grade = 20;
		public int Level;
		public int WinStreak;
		public int Score = 1000;
	}

	/// <summary>Progress of one event (Csv/Events) or daily quest for one player.</summary>
	public class Progress
	{
		public int Id;
		public int Value;
		public int Step;
	}

	public class Player
	{
		public long Uid;
		public string Session = "";
		public string Name = "";
		public int Avatar;
		public int Hero;
		public long Money;
		public long Gold;
		public int VipExp;
		public int Ticket;
		public int[] Resources = new int[4];
		public int[] Packs = new int[8];
		public int[] Steps = new int[4];
		public Dictionary<int, int> Cards = new Dictionary<int, int>();
		public List<PlayerDeck> Decks = new List<PlayerDeck>();
		public List<int> CardBacks = new List<int>();
		public int CardBack;
		public List<HeroState> Heroes = new List<HeroState>();
		public LadderState Ladder = new LadderState();
		public List<long> Friends = new List<long>();
		public List<FriendApply> Applies = new List<FriendApply>();
		public List<FriendMessage> Messages = new List<FriendMessage>();
		public List<FriendMessage> PendingMessages = new List<FriendMessage>();
		public List<PrizeMail> Mails = new List<PrizeMail>();
		public List<int> StoryRecord = new List<int>();
		public List<int> InstanceRecord = new List<int>();
		public List<int> GuideRecord = new List<int>();
		public List<Progress> Events = new List<Progress>();
		public List<Progress> Quests = new List<Progress>();
		public List<string> UsedGiftCodes = new List<string>();
		public int FriendCard;
		public int FriendCardPoint;
		public int FriendCardPointToday;
		public List<long> FriendCardsUsedToday = new List<long>();
		public int DownloadPackage;
		public bool BindRewarded;
		public Dictionary<int, int> SpecialProgress = new Dictionary<int, int>();
		public List<string> LoginDays = new List<string>();
		public int Attraction;
		public long ChallengeWith;
		public bool ChallengeAccepted;
		public int Matches;
		public int Wins;
		public long Created;

		// Connection state, not data.
		public Link Lobby;
		public Link MatchLink;
		public Duel Duel;
		public Duel BrokenDuel;

		public int CardCount(int id)
		{
			int n;
			if (Cards.TryGetValue(id, out n))
			{
				return n;
			}
			return 0;
		}

		public void AddCard(int id, int amount)
		{
			int n = CardCount(id) + amount;
			if (n <= 0)
			{
				Cards.Remove(id);
			}
			else
			{
				Cards[id] = n;
			}
		}

		public HeroState FindHero(int id)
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

		public bool IsFriend(long uid)
		{
			return Friends.Contains(uid);
		}

		public FriendApply FindApply(long from)
		{
			for (int i = 0; i < Applies.Count; i++)
			{
				if (Applies[i].From == from)
				{
					return Applies[i];
				}
			}
			return null;
		}

		public Progress FindProgress(List<Progress> list, int id)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Id == id)
				{
					return list[i];
				}
			}
			return null;
		}

		/// <summary>0 offline, 2 in the lobby, 3 in a match (the friend list treats any value above 0 as online).</summary>
		public int Status
		{
			get
			{
				if (MatchLink != null && Duel != null)
				{
					return 3;
				}
				if (Lobby != null)
				{
					return 2;
				}
				return 0;
			}
		}
	}
}
