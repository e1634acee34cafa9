/*
 * Decodes a search for another user into a GameStranger and reports it to OnSearchOthersFinished.
 * The constructor fills resultInfo from the first friend_info entry only on a zero status with at
 * least one entry; otherwise resultInfo stays null.
 */
using UnityEngine;

public class SS_READOTHERS : BaseServerPacket
{
        public const int opCode = 1024;
        public const string opCommand = "loadTargetUser";

        public int succ;
        public GameStranger resultInfo;

        public SS_READOTHERS(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            this.succ = proto.succ;
            this.resultInfo = null;
            if (succ == 0 && proto.friend_info != null && proto.friend_info.Count>0)
            {
                this.resultInfo = new GameStranger();
                resultInfo.uId = proto.friend_info[0].uid;
                resultInfo.name = proto.friend_info[0].user_name;
                resultInfo.avatar = proto.friend_info[0].avatar;
                resultInfo.vip = proto.friend_info[0].vip_level;
                resultInfo.status = proto.friend_info[0].status;
                resultInfo.grade = proto.friend_info[0].ladder_grade;
                resultInfo.friendCardTID = proto.friend_info[0].friend_card_id;
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_READOTHERS(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}
	
	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
		// resultInfo can be null here when a successful reply has no entries.
		BaseGameEngine.GetController().OnSearchOthersFinished(resultInfo);
		}
		else
		{
			// On failure the search is still finished with null before the error is reported, so
			// the caller gets a result either way.
			BaseGameEngine.GetController().OnSearchOthersFinished(null);
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
	
}
