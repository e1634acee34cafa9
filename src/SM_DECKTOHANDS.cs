/// <summary>
/// Draws one specific card from a deck into a hand. The engine's DrawCard fills a new MatchCard,
/// and the draw is animated as a one-card batch. The self-draw action is used when duelId is the
/// local player; otherwise the opponent-draw action is used.
/// </summary>
public class SM_DECKTOHANDS : BaseServerPacket
{
	public int duelId;

	public int cardMatchId;

	public int cardTemplate;

	public const int opCode = 34;

	public const string opCommand = "deck2hand";

	public SM_DECKTOHANDS(IPacketReader reader)
	{
		duelId = reader.ReadI();
		cardMatchId = reader.ReadI();
		cardTemplate = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_DECKTOHANDS(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		MatchCard card = new MatchCard();
		// The one-element array lets this reuse the same draw actions that SM_DRAWCARD uses for
		// many cards.
		baseMatchEngine.DrawCard(ref card, cardMatchId, cardTemplate, duelId);
		if (duelId == baseMatchEngine.iPlayerId)
		{
			baseMatchEngine.iActionManager.AddDrawSelfDeck(duelId, new MatchCard[1] { card }, 0.3f);
		}
		else
		{
			baseMatchEngine.iActionManager.AddDrawOtherDeck(duelId, new MatchCard[1] { card }, 0.3f);
		}
	}
}
