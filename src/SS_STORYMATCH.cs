/// <summary>
/// Reads a story-match reply in a fixed order: succ, address text, port, session. On success it
/// passes address, port and session to OnStoryPreEnd; a nonzero succ goes to OnNetError instead.
/// </summary>
public class SS_STORYMATCH : BaseServerPacket
{
	public const int opCode = 1010;
	public const string opCommand = "story";
	public int succ;
	public string ipAddress;
	public int port;
	public string session;

	public SS_STORYMATCH(IPacketReader reader)
	{
		// With StringPacketReader each read advances a shared cursor, so reordering these calls
		// would shift every field.
		this.succ = reader.ReadSucc();
		this.ipAddress = reader.ReadT(0);
		this.port = reader.ReadI();
		this.session = reader.ReadSession();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_STORYMATCH storymatch = new SS_STORYMATCH(reader);
		return storymatch;
	}

	public override int GetOpCode()
	{
		return SS_STORYMATCH.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
			BaseGameEngine.GetController().OnStoryPreEnd(this.ipAddress, this.port, this.session);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
