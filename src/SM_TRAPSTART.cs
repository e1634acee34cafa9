/// <summary>
/// Handles a trap activation by reading the duel, trap and source card ids with their templates,
/// then queuing the same show effect and a trap-start action in both branches. For a trap belonging
/// to another player, the card record is first initialised from the packet and pushed to the UI.
/// The boolean passed to AddTrapStart is true only in that other-player case.
/// </summary>
public class SM_TRAPSTART : BaseServerPacket
{
	public const int opCode = 22;

	public const string opCommand = "trapStart";

	public int duelId;

	public int trapCard;

	public int trapTemp;

	public int srcCard;

	public int srcTemp;

	public SM_TRAPSTART(IPacketReader reader)
	{
		duelId = reader.ReadI();
		trapCard = reader.ReadI();
		trapTemp = reader.ReadI();
		srcCard = reader.ReadI();
		srcTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_TRAPSTART(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = (BaseMatchEngine)n_engine;
		// duelId is compared with the local iPlayerId to split another player's trap from the
		// local player's own.
		if (duelId != baseMatchEngine.iPlayerId)
		{
			MatchCard matchCard = baseMatchEngine.iCardMap[trapCard];
			// TestInit fills the card record with id, template and owner before SetCardData hands
			// it to the match UI.
			matchCard.TestInit(trapCard, trapTemp, duelId);
			baseMatchEngine.iUIMatch.SetCardData(duelId, matchCard);
			baseMatchEngine.iActionManager.AddShowEffect(trapCard, srcCard, 5142, 2, 0f);
			baseMatchEngine.iActionManager.AddTrapStart(trapCard, true, 1f);
		}
		else
		{
			baseMatchEngine.iActionManager.AddShowEffect(trapCard, srcCard, 5142, 2, 0f);
			baseMatchEngine.iActionManager.AddTrapStart(trapCard, false, 1f);
		}
	}
}
