/// <summary>
/// Parses a keepalive reply and stores its result code; RunImpl does nothing, so receiving and
/// parsing the packet is its whole effect.
/// </summary>
public class SS_KEEPALIVE : BaseServerPacket
{
	public const int opCode = 1039;

	public const string opCommand = "keepalive";

	public int succ;

	public SS_KEEPALIVE(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_KEEPALIVE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
	}
}
