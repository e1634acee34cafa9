/// <summary>
/// Reads a challenge answer with sender, receiver and an accept flag taken from the first int
/// field. On success only the flag reaches OnChanllengeAccepted; a failure code goes to OnNetError.
/// </summary>
public class SS_CHALLENGEACCEPT : BaseServerPacket
{
	public const int opCode = 1032;

	public const string opCommand = "friendChallengeA";

	public int succ;

	public long uid;

	public long chaId;

	public long bchId;

	public int accept;

	public SS_CHALLENGEACCEPT(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		chaId = message.sender;
		bchId = message.receiver;
		// accept is passed on unchanged, so the meaning of its values is defined by the callback.
		accept = message.p_int_1;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_CHALLENGEACCEPT(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnChanllengeAccepted(accept);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
