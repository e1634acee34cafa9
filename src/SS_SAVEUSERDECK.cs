/// <summary>
/// Reads a save-deck reply as a succ code followed by a deck integer, in that order. RunImpl always
/// passes both to OnSaveDecked first, then also reports a nonzero succ to OnNetError.
/// </summary>
public class SS_SAVEUSERDECK : BaseServerPacket
{
	public const int opCode = 1007;
	public const string opCommand = "saveDeck";
	public int succ;
	public int deck;

	public SS_SAVEUSERDECK(IPacketReader reader)
	{
		this.succ = reader.ReadSucc();
		this.deck = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_SAVEUSERDECK saveuserdeck = new SS_SAVEUSERDECK(reader);
		return saveuserdeck;
	}

	public override int GetOpCode()
	{
		return SS_SAVEUSERDECK.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		BaseGameEngine.GetController().OnSaveDecked(this.succ, this.deck);
		if (this.succ != 0)
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
