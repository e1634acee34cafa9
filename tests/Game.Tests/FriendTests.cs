extern alias server;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using ServerPlayer = server::GameServer.Player;
using StandInServer = server::GameServer.StandInServer;

// The friends screen between players of one server stand-in. Other players are a RemotePlayer
// process or earlier in-process sessions on the same server that logged out (another device, offline).
public class FriendTests
{
	const string FRIENDS = "0", SEARCH = "1", INVITES = "2";

	// The bottom bar's Social button, then a tab (the tab toggles are one group; the prefab wired their change).
	static void Open(Driver d, string tab)
	{
		d.Run("tap SysBarUI.goChild1.Social");
		d.Until("FriendUI");
		Tab(d, tab);
	}

	static void Tab(Driver d, string tab)
	{
		d.Run("tap FriendUI.tglType[" + tab + "]");
		d.Run("call FriendUI.OnToggleChanged");
	}

	static void Search(Driver d, string text)
	{
		d.Run("type FriendUI.searchInput " + text);
		d.Run("tap FriendUI.searchButton");
	}

	// System, Logout, OK: the player goes offline (back to the login buttons).
	static void Logout(Driver d)
	{
		d.Run("tap SysBarUI.goChild2.System");
		d.Run("call SystemUI.OnBtnLogout");
		d.Until("\"Log out?\"");
		d.Run("tap PopUI.btn1");
		d.Until("NewGameUI");
	}

	// A new visitor on the server that enters and logs out again: an offline account to befriend.
	static long Offline(StandInServer srv, string nick)
	{
		GameSession s = new GameSession(srv);
		s.EnterMainMenu(nick);
		long uid = s.Stored().Uid;
		Logout(s);
		return uid;
	}

	// The same device starting the program again on the same server: tap the cover, the main menu.
	// The show name of the friend row (FriendItemUI or FriendItemUI[n]) that holds that name.
	static string Row(Driver d, string name)
	{
		Match m = Regex.Match(d.Until("friendName: \"" + name + "\""), @"(FriendItemUI(\[\d+\])?)\.friendName: """ + name + "\"");
		return m.Groups[1].Value;
	}

	// The show name of the request row (InivateItemUI or InivateItemUI[n]) from that player.
	static string Request(Driver d, string name)
	{
		Match m = Regex.Match(d.Until("\"" + name + " wants to be your friend.\""), @"(InivateItemUI(\[\d+\])?)\.userName: """ + name + " wants");
		return m.Groups[1].Value;
	}

	// Ann, Ben (a RemotePlayer on device benDevice) and Cid (offline) with Ann friends with both, Ann in the main menu.
	static GameSession AnnWithFriends(GameSession first, RemotePlayer ben, string benDevice, out long ann, out long benUid, out long cid)
	{
		StandInServer srv = first.Server;
		first.EnterMainMenu("Ann");
		ann = first.Stored().Uid;
		Logout(first);
		cid = Offline(srv, "Cid");
		ben.EnterMainMenu("Ben");
		benUid = srv.FindPlayerByAccount(benDevice).Uid;
		BeFriends(srv, ann, benUid);
		BeFriends(srv, ann, cid);
		return first.StartAgain(first.DeviceId);
	}

	// A new player who signs in with Facebook (and so can log out and in again).
	static void EnterWithFacebook(Driver d, string nick)
	{
		d.Until("Tap to start");
		d.Run("call CoverUI.OnBtnSwitch");
		d.Run("call NewGameUI.FaceLogin");
		d.Until("UserSetInfoUI");
		d.Run("type UserSetInfoUI.inputUsername " + nick);
		d.Run("call UserSetInfoUI.OnSelectId 1");
		d.Run("call UserSetInfoUI.OnBtnOk");
		d.Until("PopUI");
		d.Run("tap PopUI.btn2");
		d.Until("MainMenuUI");
	}

	// Frames until the game holds that state of the friend (the server's: 0 offline, 2 in the lobby, 3 in a match), then a
	// few for its screen to take the update.
	static void UntilStatus(GameSession s, long uid, int status)
	{
		for (int i = 0; i < 300; i++)
		{
			GameFriend f;
			if (BaseGameEngine.GetController().playerData.friendsData.TryGetValue(uid, out f) && f.status == status)
			{
				s.Run("wait 0.5");
				return;
			}
			s.Run("wait 0.1");
			System.Threading.Thread.Sleep(5);
		}
		throw new Exception("friend " + uid + " never in state " + status);
	}

	// The player of that name (a Facebook account is not found by its device).
	static long FindByName(StandInServer srv, string name)
	{
		foreach (ServerPlayer p in srv.AllPlayers())
		{
			if (p.Name == name)
				return p.Uid;
		}
		return 0;
	}

	static void BeFriends(StandInServer srv, long a, long b)
	{
		lock (srv.SyncRoot)
		{
			srv.FindPlayer(a).Friends.Add(b);
			srv.FindPlayer(b).Friends.Add(a);
		}
	}

	[Fact]
	public void TheFriendsListShowsWhoIsOnlineAndFollowsAFriendLeavingComingBackAndStartingAMatch()
	{
		using (GameSession first = new GameSession())
		{
			StandInServer srv = first.Server;
			first.EnterMainMenu("Ann");
			long ann = first.Stored().Uid;
			Logout(first);
			long cid = Offline(srv, "Cid");
			string benDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer ben = new RemotePlayer(first.Url, benDevice))
			{
				EnterWithFacebook(ben, "Ben");
				long benUid = FindByName(srv, "Ben");
				BeFriends(srv, ann, benUid);
				BeFriends(srv, ann, cid);
				GameSession annGame = first.StartAgain(first.DeviceId);
				Open(annGame, FRIENDS);
				string benRow = Row(annGame, "Ben");
				string cidRow = Row(annGame, "Cid");

				// Selecting a friend not heard from for two minutes asks what they are doing; only an online one answers.
				annGame.Run("wait 121");
				annGame.Run("tap " + benRow + ".bg");
				annGame.Until(benRow + ".friendStatus: \"In the main menu\"");
				Assert.Contains(benRow + ".friendDualButton: button on", annGame.Run("show"));
				annGame.Run("tap " + cidRow + ".bg");
				annGame.Until(cidRow + ".friendDualButton: button off");
				Assert.Contains(cidRow + ".friendStatus: \"Away\"", annGame.Run("show"));

				Logout(ben);
				UntilStatus(annGame, benUid, 0);
				annGame.Run("tap " + benRow + ".bg");
				annGame.Until(benRow + ".friendDualButton: button off");

				ben.Run("call NewGameUI.FaceLogin");
				ben.Until("MainMenuUI");
				UntilStatus(annGame, benUid, 2);
				annGame.Run("tap " + benRow + ".bg");
				annGame.Until(benRow + ".friendDualButton: button on");

				// Ben's bar fight (the plain opponent after a second): his lobby link closes, yet he stays online, in a match.
				ben.Run("call MainMenuUI.OnItemClicked 0");
				ben.Run("call MainMenuUI.OnItemClicked 0");
				ben.Until("MatchPrepareUI.btnBattle: button on");
				ben.Run("call MatchPrepareUI.OnBtnStartBattle");
				ben.Until("MatchUIPlayer[1]");
				UntilStatus(annGame, benUid, 3);
				annGame.Run("wait 121");
				annGame.Run("tap " + benRow + ".bg");
				annGame.Until(benRow + ".friendStatus: \"In battle\"");
				Assert.Contains(benRow + ".friendDualButton: button on", annGame.Run("show"));
				lock (srv.SyncRoot)
				{
					Assert.Equal(3, srv.FindPlayer(benUid).Status);
				}
				// A challenge finds him busy, not offline.
				annGame.Run("tap " + benRow + ".friendDualButton");
				annGame.Until("\"That player is in a match.\\n(code:3029)\"");
			}
		}
	}

	[Fact]
	public void SearchFindsPlayersByUidAndIgnoresAnEmptyOrNonNumericEntry()
	{
		using (GameSession first = new GameSession())
		{
			long cid = Offline(first.Server, "Cid");
			GameSession ann = new GameSession(first.Server);
			ann.EnterMainMenu("Ann");
			long self = ann.Stored().Uid;
			Open(ann, SEARCH);

			Search(ann, "");
			Search(ann, "Cid");
			ann.Run("wait 0.5");
			Assert.DoesNotContain("RecentItemUI[3].Name", ann.Run("show"));

			Search(ann, cid.ToString());
			ann.Until("RecentItemUI[3].Name: \"Cid\"");
			Search(ann, self.ToString());
			ann.Until("RecentItemUI[3].Name: \"Ann\"");

			Search(ann, "99999");
			ann.Until("No such player.");
		}
	}

	[Fact]
	public void AFriendRequestFromASearchResultReachesTheOtherPlayerAndIsStored()
	{
		using (GameSession first = new GameSession())
		{
			StandInServer srv = first.Server;
			long cid = Offline(srv, "Cid");
			string benDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer ben = new RemotePlayer(first.Url, benDevice))
			{
				ben.EnterMainMenu("Ben");
				long benUid = srv.FindPlayerByAccount(benDevice).Uid;
				GameSession ann = new GameSession(srv);
				ann.EnterMainMenu("Ann");
				long annUid = srv.FindPlayerByAccount(ann.DeviceId).Uid;
				Open(ann, SEARCH);

				Search(ann, benUid.ToString());
				ann.Until("RecentItemUI[3].Name: \"Ben\"");
				ann.Run("tap FriendUI.searchResult.InivateButton");
				ann.Until("\"Friend request sent.\"");
				ann.Run("tap PopUI.btn1");
				ben.Until("\"You have a new friend request.\"");

				// The second request goes to a player who is offline; the third is to oneself.
				Search(ann, cid.ToString());
				ann.Until("RecentItemUI[3].Name: \"Cid\"");
				ann.Run("tap FriendUI.searchResult.InivateButton");
				ann.Until("\"Friend request sent.\"");
				ann.Run("tap PopUI.btn1");
				Search(ann, annUid.ToString());
				ann.Until("RecentItemUI[3].Name: \"Ann\"");
				ann.Run("tap FriendUI.searchResult.InivateButton");
				ann.Until("You can't add yourself.");

				Open(ben, INVITES);
				ben.Until("\"Ann wants to be your friend.\"");
				lock (srv.SyncRoot)
				{
					Assert.Equal(annUid, srv.FindPlayer(benUid).Applies[0].From);
					Assert.Equal(annUid, srv.FindPlayer(cid).Applies[0].From);
					Assert.Empty(srv.FindPlayer(annUid).Applies);
					Assert.Empty(srv.FindPlayer(annUid).Friends);
				}
			}
		}
	}

	[Fact]
	public void AcceptingOneRequestMakesFriendsOnBothSidesAndRefusingAnotherDropsIt()
	{
		using (GameSession first = new GameSession())
		{
			StandInServer srv = first.Server;
			first.EnterMainMenu("Ann");
			long ann = first.Stored().Uid;
			Logout(first);
			// Two requests wait for Ann while she is away: from Cid, who goes offline, and from Ben.
			GameSession cidGame = new GameSession(srv);
			cidGame.EnterMainMenu("Cid");
			long cid = srv.FindPlayerByAccount(cidGame.DeviceId).Uid;
			Open(cidGame, SEARCH);
			Search(cidGame, ann.ToString());
			cidGame.Until("RecentItemUI[3].Name: \"Ann\"");
			cidGame.Run("tap FriendUI.searchResult.InivateButton");
			cidGame.Until("\"Friend request sent.\"");
			cidGame.Run("tap PopUI.btn1");
			Logout(cidGame);
			string benDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer ben = new RemotePlayer(first.Url, benDevice))
			{
				ben.EnterMainMenu("Ben");
				long benUid = srv.FindPlayerByAccount(benDevice).Uid;
				Open(ben, SEARCH);
				Search(ben, ann.ToString());
				ben.Until("RecentItemUI[3].Name: \"Ann\"");
				ben.Run("tap FriendUI.searchResult.InivateButton");
				ben.Until("\"Friend request sent.\"");
				ben.Run("tap PopUI.btn1");
				Tab(ben, FRIENDS);

				GameSession annGame = first.StartAgain(first.DeviceId);
				Open(annGame, FRIENDS);
				annGame.Until("FriendUI.tglInfo[2]: \"2\"");
				Tab(annGame, INVITES);
				annGame.Run("tap " + Request(annGame, "Ben") + ".AcceptButton");
				ben.Until("friendName: \"Ann\"");
				annGame.Run("tap " + Request(annGame, "Cid") + ".RefuseButton");
				string screen = annGame.Until("\"No friend requests.\"");
				Assert.DoesNotContain("wants to be your friend", screen);

				Tab(annGame, FRIENDS);
				annGame.Until("friendName: \"Ben\"");
				Assert.DoesNotContain("\"Cid\"", annGame.Run("show"));
				lock (srv.SyncRoot)
				{
					Assert.Equal(new List<long> { benUid }, srv.FindPlayer(ann).Friends);
					Assert.Equal(new List<long> { ann }, srv.FindPlayer(benUid).Friends);
					Assert.Empty(srv.FindPlayer(cid).Friends);
					Assert.Empty(srv.FindPlayer(ann).Applies);
				}
			}
		}
	}

	[Fact]
	public void DeletingAFriendAsksFirstAndRemovesTheFriendOnBothSides()
	{
		using (GameSession first = new GameSession())
		{
			StandInServer srv = first.Server;
			string benDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer ben = new RemotePlayer(first.Url, benDevice))
			{
				long ann, benUid, cid;
				GameSession annGame = AnnWithFriends(first, ben, benDevice, out ann, out benUid, out cid);
				Open(ben, FRIENDS);
				ben.Until("friendName: \"Ann\"");
				Open(annGame, FRIENDS);
				annGame.Until("friendName: \"Cid\"");

				string row = Row(annGame, "Ben");
				annGame.Run("tap " + row + ".bg");
				annGame.Run("tap " + row + ".friendDeleteButton");
				annGame.Until("\"Remove Ben from your friends?\"");
				annGame.Run("tap PopUI.btn2");
				annGame.Run("wait 0.5");
				Assert.Contains(row + ".friendName: \"Ben\"", annGame.Run("show"));
				lock (srv.SyncRoot)
				{
					Assert.Equal(2, srv.FindPlayer(ann).Friends.Count);
				}
				annGame.Run("tap " + row + ".friendDeleteButton");
				annGame.Until("\"Remove Ben from your friends?\"");
				annGame.Run("tap PopUI.btn1");
				annGame.UntilGone("\"Ben\"");
				ben.Until("FriendUI");
				ben.UntilGone("\"Ann\"");
				Assert.Contains("friendName: \"Cid\"", annGame.Run("show"));

				row = Row(annGame, "Cid");
				annGame.Run("tap " + row + ".bg");
				annGame.Run("tap " + row + ".friendDeleteButton");
				annGame.Until("\"Remove Cid from your friends?\"");
				annGame.Run("tap PopUI.btn1");
				annGame.Until("\"No friends yet.\"");
				lock (srv.SyncRoot)
				{
					Assert.Empty(srv.FindPlayer(ann).Friends);
					Assert.Empty(srv.FindPlayer(benUid).Friends);
					Assert.Empty(srv.FindPlayer(cid).Friends);
				}
			}
		}
	}

	[Fact]
	public void AMessageReachesTheFriendMaskedWhereFilterWordsSayAndAnEmptyOneIsNotSent()
	{
		using (GameSession first = new GameSession())
		{
			StandInServer srv = first.Server;
			string benDevice = "r-" + Guid.NewGuid().ToString("N");
			using (RemotePlayer ben = new RemotePlayer(first.Url, benDevice))
			{
				long ann, benUid, cid;
				GameSession annGame = AnnWithFriends(first, ben, benDevice, out ann, out benUid, out cid);
				// Each selects the other's row and opens the chat, which slides open first.
				Open(ben, FRIENDS);
				string row = Row(ben, "Ann");
				ben.Run("tap " + row + ".bg");
				ben.Run("tap " + row + ".friendChatButton");
				ben.Until("FriendUI.talkInput");
				Open(annGame, FRIENDS);
				row = Row(annGame, "Ben");
				annGame.Run("tap " + row + ".bg");
				Assert.DoesNotContain("FriendUI.talkInput", annGame.Run("show"));
				annGame.Run("tap " + row + ".friendChatButton");
				annGame.Until("FriendUI.talkInput");

				annGame.Run("tap FriendUI.talkOK");
				annGame.Run("type FriendUI.talkInput hello Ben");
				annGame.Run("tap FriendUI.talkOK");
				annGame.Until("\"hello Ben\"");
				Assert.Contains("FriendUI.talkInput: input \"\"", annGame.Run("show"));
				ben.Until("\"hello Ben\"");
				annGame.Run("type FriendUI.talkInput you idiot");
				annGame.Run("tap FriendUI.talkOK");
				ben.Until("\"you *****\"");
				annGame.Until("\"you *****\"");

				lock (srv.SyncRoot)
				{
					List<string> bodies = new List<string>();
					foreach (server::GameServer.FriendMessage m in srv.FindPlayer(benUid).Messages)
						bodies.Add(m.Body);
					Assert.Equal(new List<string> { "hello Ben", "you *****" }, bodies);
				}
			}
		}
	}

	[Fact]
	public void InvitingFacebookFriendsSignsInAndSendsTheRequestToFacebook()
	{
		using (GameSession ann = new GameSession())
		{
			ann.EnterMainMenu("Ann");
			Open(ann, INVITES);
			int before = FB.SentRequests.Count;
			ann.Run("call FriendUI.FacebookInvite");
			ann.Run("call FriendUI.FacebookInvite");
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(new string[] { "Invite friends: Come and play with me!", "Invite friends: Come and play with me!" },
				FB.SentRequests.GetRange(before, FB.SentRequests.Count - before).ToArray());
			Assert.DoesNotContain("Sign-in failed.", ann.Run("show"));
		}
	}
}
