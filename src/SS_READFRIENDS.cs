/*
 * Loads the friend list during decoding on a zero status, storing each friend in
 * playerData.friendsData, a map keyed by user id. RunImpl only reports a nonzero status through
 * OnNetError.
 */
using UnityEngine;

public class SS_READFRIENDS : BaseServerPacket
{
        public const int opCode = 1022;
        public const string opCommand = "loadFriend";

        public int succ;

        public SS_READFRIENDS(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = proto.succ;
            if (succ == 0)
            {
                GameFriend friend;
                // The map is not cleared here, so friends absent from this reply stay in it.
                for (int i = 0; i < proto.friend_info.Count; ++i)
                {
                    friend = new GameFriend();
                    friend.uId = proto.friend_info[i].uid;
                    friend.name = proto.friend_info[i].user_name;
                    friend.avatar = proto.friend_info[i].avatar;
                    friend.vipLevel = proto.friend_info[i].vip_level;
                    friend.status = proto.friend_info[i].status;
                    friend.grade = proto.friend_info[i].ladder_grade;
                    friend.friendCardTID = proto.friend_info[i].friend_card_id;
                    friend.friendCardCanUse = proto.friend_info[i].friend_card_used;
                    // An existing entry with the same uid is removed first, because Dictionary.Add
                    // throws on a duplicate key. The newest record for a uid wins: two entries for
                    // uid 42 leave the second one.
                    if (BaseGameEngine.GetController().playerData.friendsData.ContainsKey(friend.uId))
                    {
                        BaseGameEngine.GetController().playerData.friendsData.Remove(friend.uId);
                    }
                    BaseGameEngine.GetController().playerData.friendsData.Add(friend.uId, friend);
                }
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_READFRIENDS(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}
	
	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{

		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);		
		}
	}
	
}
