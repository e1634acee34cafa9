/// <summary>
/// Reads a challenge-exit result with an id from the first long field; on success it calls
/// OnChanllengeExited, and otherwise it reports the code.
/// </summary>
public class SS_CHALLENGEEXIT : BaseServerPacket
{
	public const int opCode = 1033;

	public const string opCommand = "friendChallengeE";

	public int succ;

	public long tid;

	public SS_CHALLENGEEXIT(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		tid = message.p_ll_1;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_CHALLENGEEXIT(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			// This success callback goes through the INetEngine argument, whereas the error path
			// uses BaseGameEngine.GetController().
			engine.OnChanllengeExited();
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
