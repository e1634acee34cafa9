/// <summary>
/// Merges friend records from a protobuf reply into playerData.friendsData on succ 0. Entries
/// already keyed by uid are updated in place. Unknown ones are added, and any pending friend
/// application with the same uid is dropped. friendID collects every uid in the reply in order, and
/// RunImpl passes it to OnUpdateFriend; a nonzero succ goes to OnNetError.
/// </summary>
public class SS_UPDATEFRIENDSTATUS : BaseServerPacket
{
	public const int opCode = 1025;

	public const string opCommand = "updateFriendStatus";

	public int succ;

	public long[] friendID;

	public SS_UPDATEFRIENDSTATUS(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		this.succ = msg.succ;
		if (this.succ == 0)
		{
			// The array is sized to the reply, so on success an empty friend_info gives an empty
			// array. On failure friendID stays null.
			this.friendID = new long[msg.friend_info.Count];
			for (int i = 0; i < msg.friend_info.Count; i++)
			{
				if (BaseGameEngine.GetController().playerData.friendsData.ContainsKey(msg.friend_info[i].uid))
				{
					GameFriend friendsData = BaseGameEngine.GetController().playerData.friendsData[msg.friend_info[i].uid];
					friendsData.uId = msg.friend_info[i].uid;
					friendsData.name = msg.friend_info[i].user_name;
					friendsData.avatar = msg.friend_info[i].avatar;
					friendsData.status = msg.friend_info[i].status;
					friendsData.vipLevel = msg.friend_info[i].vip_level;
					friendsData.friendCardTID = msg.friend_info[i].friend_card_id;
					// For an existing friend a negative friend_card_used keeps the stored value:
					// -1 leaves it alone, while 0 or 1 overwrite it. A new friend takes the value
					// as is.
					if (msg.friend_info[i].friend_card_used >= 0)
					{
						friendsData.friendCardCanUse = msg.friend_info[i].friend_card_used;
					}
				}
				else
				{
					GameFriend gameFriend = new GameFriend();
					gameFriend.uId = msg.friend_info[i].uid;
					gameFriend.name = msg.friend_info[i].user_name;
					gameFriend.avatar = msg.friend_info[i].avatar;
					gameFriend.status = msg.friend_info[i].status;
					gameFriend.vipLevel = msg.friend_info[i].vip_level;
					gameFriend.friendCardTID = msg.friend_info[i].friend_card_id;
					gameFriend.friendCardCanUse = msg.friend_info[i].friend_card_used;
					// If a reply lists the same unknown uid twice, the first pass adds it and the
					// second finds it through ContainsKey and updates it instead.
					BaseGameEngine.GetController().playerData.friendsData.Add(gameFriend.uId, gameFriend);
					for (int j = 0; j < BaseGameEngine.GetController().playerData.friendsApplyData.Count; j++)
					{
						if (BaseGameEngine.GetController().playerData.friendsApplyData[j].uId == gameFriend.uId)
						{
							BaseGameEngine.GetController().playerData.friendsApplyData.RemoveAt(j);
							// Stepping j back after RemoveAt re-checks the element that shifted
							// into slot j, so every application with this uid is removed, adjacent
							// ones included.
							j--;
						}
					}
				}
				this.friendID[i] = msg.friend_info[i].uid;
			}
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_UPDATEFRIENDSTATUS updatefriendstatus = new SS_UPDATEFRIENDSTATUS(reader);
		return updatefriendstatus;
	}

	public override int GetOpCode()
	{
		return SS_UPDATEFRIENDSTATUS.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
			BaseGameEngine.GetController().OnUpdateFriend(this.friendID);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
