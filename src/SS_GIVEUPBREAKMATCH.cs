/// <summary>
/// Reads the result of abandoning an interrupted match. RunImpl clears the breakMatch marker in
/// every case and reports only a non-zero code to OnNetError.
/// </summary>
public class SS_GIVEUPBREAKMATCH : BaseServerPacket
{
	public const int opCode = 1055;

	public const string opCommand = "giveupBattle";

	public int succ;

	public SS_GIVEUPBREAKMATCH(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_GIVEUPBREAKMATCH(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		BaseGameEngine.GetController().playerData.breakMatch = 0;
		if (succ != 0)
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
