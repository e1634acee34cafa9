/// <summary>
/// Turns a chat message into a GameFriendMessage marked unopened and appends it to the player's
/// message list during parsing. On success RunImpl notifies the UI of that message and runs the
/// new-message check; otherwise it reports the code.
/// </summary>
public class SS_FRIENDTALK : BaseServerPacket
{
	public const int opCode = 1026;

	public const string opCommand = "talk";

	public int succ;

	public GameFriendMessage fm;

	public SS_FRIENDTALK(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		fm = new GameFriendMessage();
		fm.uId = message.sender;
		fm.tId = message.receiver;
		fm.body = message.p_string_1;
		fm.name = message.p_string_2;
		fm.receivedTime = message.p_ll_1;
		fm.isOpen = false;
		// The message is stored here, before succ is checked, so it is kept whatever the result
		// code.
		BaseGameEngine.GetController().playerData.friendsMessage.Add(fm);
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_FRIENDTALK(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnUpdateFriendMessage(fm);
			BaseGameEngine.GetController().playerData.CheckNewFriendsMessage();
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
