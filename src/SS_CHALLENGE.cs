/// <summary>
/// Reads a friend-challenge reply; on success the challenged user's id goes to OnChanllengeOK, and
/// any other code goes to OnNetError.
/// </summary>
public class SS_CHALLENGE : BaseServerPacket
{
	public const int opCode = 1030;

	public const string opCommand = "friendChallenge";

	public int succ;

	public long uid;

	public long tid;

	public SS_CHALLENGE(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		// The challenge target is taken from the receiver field, not from uid.
		tid = message.receiver;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_CHALLENGE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnChanllengeOK(tid);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
