/*
 * Loads friend messages for the local player. On a zero status the constructor appends a
 * GameFriendMessage for each entry to playerData.friendsMessage, and RunImpl plays the SU0 sound
 * and calls CheckNewFriendsMessage; a nonzero status goes to OnNetError.
 */
using UnityEngine;

public class SS_READFRIENDMESSAGE : BaseServerPacket
{
        public const int opCode = 1038;
        public const string opCommand = "loadFriendMessage";

        public int succ;

        public SS_READFRIENDMESSAGE(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = proto.succ;
            if (succ == 0)
            {
                GameFriendMessage friends;
                for (int i = 0; i < proto.messages.Count; ++i)
                {
                    friends = new GameFriendMessage();
                    friends.uId = proto.messages[i].uid;
                    // The recipient is set to the local player's uId, because entries carry only
                    // the sender's uid.
                    friends.tId = BaseGameEngine.GetController().playerData.uId;
                    friends.body = proto.messages[i].body;
                    friends.receivedTime = proto.messages[i].received_time;
                    // Every loaded message starts with isOpen false, whatever was read before, and
                    // this happens before CheckNewFriendsMessage runs in RunImpl.
                    friends.isOpen = false;
                    BaseGameEngine.GetController().playerData.friendsMessage.Add(friends);
                }
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_READFRIENDMESSAGE(reader);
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
                       BaseGameEngine.GetController().playerData.CheckNewFriendsMessage();
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);	
		}
    }
	
		
}
