/// <summary>
/// Reads a duel id, trap card id and trap template in that order, then moves the trap card to the
/// graveyard, queues the graveyard animation and finally clears the card through the action
/// manager.
/// </summary>
public class SM_TRAPEND : BaseServerPacket
{
	public const int opCode = 24;

	public const string opCommand = "cardEnd";

	public int duelId;

	public int trapCard;

	public int trapTemp;

	public SM_TRAPEND(IPacketReader reader)
	{
		duelId = reader.ReadI();
		trapCard = reader.ReadI();
		trapTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_TRAPEND(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = (BaseMatchEngine)n_engine;
		MatchCard matchCard = baseMatchEngine.iCardMap[trapCard];
		// Bits 16–19 of cardPos hold the index of the player whose zone holds the card; cardPos
		// 0x12345 masks to 0x10000 and shifts down to 1.
		int num = matchCard.cardPos & 0xF0000;
		num >>= 16;
		// The player found from cardPos performs the move, while the card's owner is passed as the
		// third argument, so the zone holder and the owner can be different players.
		baseMatchEngine.iPlayers[num].CardToPos(matchCard.cardPos, BaseMatchEngine.E_POS.E_POS_GRAVE, baseMatchEngine.iPlayers[matchCard.owner]);
		baseMatchEngine.iActionManager.AddCardToGrave(trapCard, matchCard.owner, 0.3f, 6);
		// ClearCard runs last, after the move and the grave action have already read the card's
		// position and owner.
		matchCard.ClearCard(baseMatchEngine.iActionManager);
	}
}
