/// <summary>
/// Reads the answer to a request to resume an interrupted match. On success, the match server path,
/// port and session go to OnReEnterEnd; on failure, the player's breakMatch marker is reset to 0
/// before the error code is reported.
/// </summary>
public class SS_CONTINUEBREAKMATCH : BaseServerPacket
{
	public const int opCode = 1056;

	public const string opCommand = "continueBattle";

	public int succ;

	public long uid;

	public string matchPath;

	public int matchPort;

	public string matchSession;

	public int matchType;

	public int matchId;

	public int matchDeck;

	public SS_CONTINUEBREAKMATCH(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		matchPath = message.p_string_1;
		matchPort = message.p_int_1;
		matchSession = message.session;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_CONTINUEBREAKMATCH(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnReEnterEnd(matchPath, matchPort, matchSession);
			// Returning here keeps the failure path, including the breakMatch reset, from running
			// after a success.
			return;
		}
		BaseGameEngine.GetController().playerData.breakMatch = 0;
		BaseGameEngine.GetController().OnNetError(succ);
	}
}
