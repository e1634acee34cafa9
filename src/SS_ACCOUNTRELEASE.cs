/// <summary>
/// Reads a single success code and forwards it unchecked to the controller's OnAccountRelease,
/// which must handle both success and failure values itself.
/// </summary>
public class SS_ACCOUNTRELEASE : BaseServerPacket
{
	public const int opCode = 1063;

	public const string opCommand = "releaseAccount";

	public int succState;

	public SS_ACCOUNTRELEASE(IPacketReader reader)
	{
		succState = reader.ReadSucc();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_ACCOUNTRELEASE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseGameEngine.GetController().OnAccountRelease(succState);
	}
}
