/// <summary>
/// Handles a friend-request event. During parsing, the first applicant in friend_apply is appended
/// to the player's pending applications unless that applicant is the player. RunImpl then refreshes
/// the application view and shows one of two localized popups, depending on whether sender equals
/// uid.
/// </summary>
public class SS_FRIENDADD : BaseServerPacket
{
	public const int opCode = 1018;

	public const string opCommand = "friendApply";

	public int succ;

	public long uid;

	public long sid;

	public long tid;

	public SS_FRIENDADD(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		sid = message.sender;
		tid = message.receiver;
		// Only entry 0 is read, and a null or empty list adds nothing; an applicant whose uid
		// equals the player's own uId is not stored.
		if (message.friend_apply != null && message.friend_apply.Count > 0 && message.friend_apply[0].uid != BaseGameEngine.GetController().playerData.uId)
		{
			GameFriendApply gameFriendApply = new GameFriendApply();
			gameFriendApply.uId = message.friend_apply[0].uid;
			gameFriendApply.name = message.friend_apply[0].user_name;
			gameFriendApply.avatar = message.friend_apply[0].avatar;
			gameFriendApply.applyTime = message.friend_apply[0].apply_time;
			BaseGameEngine.GetController().playerData.friendsApplyData.Add(gameFriendApply);
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_FRIENDADD(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			// When sid equals uid the popup is S000010 with a last argument of 0; otherwise it is
			// S000011 with a last argument of 2.
			if (sid == uid)
			{
				BaseGameEngine.GetController().OnUpdateFriendApply();
				BaseGameEngine.ShowPop(Localization.Get("S000010"), 1, Localization.Get("OK"), null, null, null, 0f);
			}
			else
			{
				BaseGameEngine.GetController().OnUpdateFriendApply();
				BaseGameEngine.ShowPop(Localization.Get("S000011"), 1, Localization.Get("OK"), null, null, null, 2f);
			}
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
