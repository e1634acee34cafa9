/// <summary>
/// Moves a discarded card from its current zone into the graveyard. If the discarding player is not
/// the local player, the card is first initialised from the packet's template, passed to the UI and
/// shown for 1 second. It is then moved and animated to the grave.
/// </summary>
public class SM_DISCARD : BaseServerPacket
{
	public int duelId;

	public int cardMatchId;

	public int cardTemp;

	public const int opCode = 32;

	public const string opCommand = "discard";

	public SM_DISCARD(IPacketReader reader)
	{
		duelId = reader.ReadI();
		cardMatchId = reader.ReadI();
		cardTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_DISCARD(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		MatchCard matchCard = baseMatchEngine.iCardMap[cardMatchId];
		// Bits 16 to 19 of cardPos give the index of the player whose zone holds the card.
		int index = (matchCard.cardPos & 0xF0000) >> 16;
		if (duelId != baseMatchEngine.iPlayerId)
		{
			matchCard.TestInit(cardMatchId, cardTemp, duelId);
			baseMatchEngine.iUIMatch.SetCardData(duelId, matchCard);
			baseMatchEngine.iActionManager.AddCardToShown(cardMatchId, 8, 1f);
		}
		baseMatchEngine.iPlayers[index].CardToPos(matchCard.cardPos, BaseMatchEngine.E_POS.E_POS_GRAVE, baseMatchEngine.iPlayers[matchCard.owner]);
		baseMatchEngine.iActionManager.AddCardToGrave(cardMatchId, matchCard.owner, 0.3f, 1);
	}
}
