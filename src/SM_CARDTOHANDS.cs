/// <summary>
/// Returns a card already in play to its owner's hand. The card is looked up by match id, its
/// effects are cleared, it leaves the zones of the player encoded in its position and moves to the
/// hand, then the hand costs are rechecked and a 0.1-second move animation is queued.
/// </summary>
public class SM_CARDTOHANDS : BaseServerPacket
{
	public int duelId;

	public int cardMatchId;

	public int cardTemp;

	public const int opCode = 37;

	public const string opCommand = "creature2hand";

	public SM_CARDTOHANDS(IPacketReader reader)
	{
		duelId = reader.ReadI();
		cardMatchId = reader.ReadI();
		cardTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_CARDTOHANDS(reader);
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		MatchCard matchCard = baseMatchEngine.iCardMap[cardMatchId];
		// Bits 16 to 19 of cardPos hold the player index; for example 0x12345 masks to 0x10000 and
		// shifts to 1.
		int index = (matchCard.cardPos & 0xF0000) >> 16;
		matchCard.ClearCard(baseMatchEngine.iActionManager);
		baseMatchEngine.iPlayers[index].CardToPos(matchCard.cardPos, BaseMatchEngine.E_POS.E_POS_HAND, baseMatchEngine.iPlayers[matchCard.owner]);
		baseMatchEngine.iPlayers[index].HandCostCheck(matchCard, baseMatchEngine.iActionManager);
		baseMatchEngine.iActionManager.AddCardTransTo(cardMatchId, matchCard.owner, 1, 0.1f);
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
