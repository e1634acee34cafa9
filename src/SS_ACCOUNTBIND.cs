/// <summary>
/// Reads a single success code and hands it straight to the controller's OnAccountBinded without
/// checking it, so handling of both success and failure lies in that callback.
/// </summary>
public class SS_ACCOUNTBIND : BaseServerPacket
{
	public const int opCode = 1062;

	public const string opCommand = "bindAccount";

	public int succState;

	public SS_ACCOUNTBIND(IPacketReader reader)
	{
		succState = reader.ReadSucc();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_ACCOUNTBIND(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseGameEngine.GetController().OnAccountBinded(succState);
	}
}
