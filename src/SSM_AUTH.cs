/// <summary>
/// Reads a login result and a user id; a result of 0 enters the match, and any other value is
/// passed to OnError with 12002 together with the result code.
/// </summary>
public class SSM_AUTH : BaseServerPacket
{
	public const int opCode = 2002;

	public const string opCommand = "login";

	public int loginState;

	public long uId;

	public SSM_AUTH(IPacketReader reader)
	{
		loginState = reader.ReadSucc();
		uId = reader.ReadUId();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SSM_AUTH(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = (BaseMatchEngine)n_engine;
		if (loginState == 0)
		{
			baseMatchEngine.EnterMatch();
		}
		else
		{
			baseMatchEngine.OnError(12002, loginState);
		}
	}
}
