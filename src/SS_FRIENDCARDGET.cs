/// <summary>
/// On a successful reply, parsing stores the received card id and count, and copies the friend-card
/// state (card, points, daily points, reset time, server timestamp) into player data. It also
/// credits the cards as a type-3 resource. RunImpl then reports the card and count, or the failure
/// code.
/// </summary>
public class SS_FRIENDCARDGET : BaseServerPacket
{
	public const int opCode = 1028;

	public const string opCommand = "getFriendCard";

	public int succ;

	public int getCardID;

	public int getCount;

	public SS_FRIENDCARDGET(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		// On failure nothing beyond succ is read, and player data is left as it was.
		if (succ == 0)
		{
			getCardID = message.p_int_1;
			getCount = message.p_int_2;
			BaseGameEngine.GetController().playerData.friendCard.cardID = message.friend_card_info.card_id;
			BaseGameEngine.GetController().playerData.friendCard.cardPoint = message.friend_card_info.card_point;
			BaseGameEngine.GetController().playerData.friendCard.cardPointDaily = message.friend_card_info.card_point_today;
			BaseGameEngine.GetController().playerData.friendCard.resetTime = message.friend_card_info.next_available_reset_time;
			BaseGameEngine.GetController().playerData.friendCard.serviceTime = message.friend_card_info.server_time_stamp;
			GameReward gameReward = new GameReward();
			gameReward.rewardType = 3;
			gameReward.rewardSubtype = getCardID;
			// Receiving 3 copies of card 205 produces a type-3 change with subtype 205 and amount
			// 3.
			gameReward.rewardAmount = getCount;
			BaseGameEngine.GetController().OnResourceChange(gameReward);
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_FRIENDCARDGET(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnGetFriendCard(getCardID, getCount);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
