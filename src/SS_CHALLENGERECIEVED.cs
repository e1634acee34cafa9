/// <summary>
/// Handles an incoming challenge: the challenger's id is read from sender and, on success, passed
/// to OnChanllengeRecieved; other result codes go to OnNetError.
/// </summary>
public class SS_CHALLENGERECIEVED : BaseServerPacket
{
	public const int opCode = 1031;

	public const string opCommand = "friendChallengeR";

	public int succ;

	public long uid;

	public long tid;

	public SS_CHALLENGERECIEVED(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		// Here sender, not receiver, identifies the other user, the opposite of the reply read by
		// SS_CHALLENGE.
		tid = message.sender;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_CHALLENGERECIEVED(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnChanllengeRecieved(tid);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
