/// <summary>
/// Sends a card from a deck directly to the graveyard. A fresh MatchCard is filled in by the
/// engine's DrawCard and moved to the grave of the player in its position bits. It is then
/// initialised from the packet's template, animated and passed to the UI.
/// </summary>
public class SM_DECKTOGRAVE : BaseServerPacket
{
	public int duelId;

	public int cardMatchId;

	public int cardTemplate;

	public const int opCode = 50;

	public const string opCommand = "deckToGrave";

	public SM_DECKTOGRAVE(IPacketReader reader)
	{
		duelId = reader.ReadI();
		cardMatchId = reader.ReadI();
		cardTemplate = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_DECKTOGRAVE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		MatchCard card = new MatchCard();
		// DrawCard fills the new card through the ref parameter, which supplies the cardPos and
		// owner used below.
		baseMatchEngine.DrawCard(ref card, cardMatchId, cardTemplate, duelId);
		int index = (card.cardPos & 0xF0000) >> 16;
		baseMatchEngine.iPlayers[index].CardToPos(card.cardPos, BaseMatchEngine.E_POS.E_POS_GRAVE, baseMatchEngine.iPlayers[card.owner]);
		card.TestInit(card.matchId, cardTemplate, duelId);
		// The animation is queued with a 3.5-second duration before the UI data is set.
		baseMatchEngine.iActionManager.AddDeckToGrave(duelId, card, 3.5f);
		baseMatchEngine.iUIMatch.SetCardData(duelId, card);
	}
}
