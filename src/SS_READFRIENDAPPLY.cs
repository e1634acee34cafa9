/*
 * Loads pending friend applications. On a zero status the constructor appends one GameFriendApply
 * per friend_apply entry to playerData.friendsApplyData, and RunImpl plays the SU0 sound; a
 * nonzero status goes to OnNetError.
 */
using UnityEngine;

public class SS_READFRIENDAPPLY : BaseServerPacket
{
        public const int opCode = 1019;
        public const string opCommand = "loadFriendApply";

        public int succ;

        public SS_READFRIENDAPPLY(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = proto.succ;
            if (succ == 0)
            {
                GameFriendApply friend;
                for (int i = 0; i < proto.friend_apply.Count; ++i)
                {
                    friend = new GameFriendApply();
                    friend.uId = proto.friend_apply[i].uid;
                    friend.name = proto.friend_apply[i].user_name;
                    friend.avatar = proto.friend_apply[i].avatar;
                    friend.applyTime = proto.friend_apply[i].apply_time;
                    // The list is appended to without clearing it or checking the uid, so loading
                    // twice keeps both copies of each application.
                    BaseGameEngine.GetController().playerData.friendsApplyData.Add(friend);
                }
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_READFRIENDAPPLY(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}
	
	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
            MusicController.Play("SU0", 1f);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
	
}
