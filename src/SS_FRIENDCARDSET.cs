/// <summary>
/// Updates the stored friend-card state from a set-card reply. On success, parsing copies card id,
/// points, daily points, reset time and server timestamp into player data, and RunImpl signals
/// OnUpdateFriendCard; a failure code goes to OnNetError.
/// </summary>
public class SS_FRIENDCARDSET : BaseServerPacket
{
	public const int opCode = 1027;

	public const string opCommand = "setFriendCard";

	public int succ;

	public SS_FRIENDCARDSET(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		// Unlike SS_FRIENDCARDGET, this makes no resource change and only overwrites the
		// friend-card fields.
		if (succ == 0)
		{
			BaseGameEngine.GetController().playerData.friendCard.cardID = message.friend_card_info.card_id;
			BaseGameEngine.GetController().playerData.friendCard.cardPoint = message.friend_card_info.card_point;
			BaseGameEngine.GetController().playerData.friendCard.cardPointDaily = message.friend_card_info.card_point_today;
			BaseGameEngine.GetController().playerData.friendCard.resetTime = message.friend_card_info.next_available_reset_time;
			BaseGameEngine.GetController().playerData.friendCard.serviceTime = message.friend_card_info.server_time_stamp;
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_FRIENDCARDSET(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnUpdateFriendCard();
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
