/// <summary>
/// Holds one drawn card's hand index and card id, filled either from a protoObject or from two
/// sequential ReadI calls, index first.
/// </summary>
public class SMS_DRAWCARD
{
	public int drawIndex;

	public int drawCardId;

	public SMS_DRAWCARD(message.protoObject obj)
	{
		drawIndex = obj.card_index;
		drawCardId = obj.card_id;
	}

	public SMS_DRAWCARD(IPacketReader reader)
	{
		drawIndex = reader.ReadI();
		drawCardId = reader.ReadI();
	}

	public static SMS_DRAWCARD CreatePacket(IPacketReader reader)
	{
		SMS_DRAWCARD result = new SMS_DRAWCARD(reader);
		return result;
	}
}
