/*
 * Adds a card the server grants outside the normal draw. RunImpl builds a MatchCard, gives it to
 * the player as an extra card, registers it in the card map under its match id and creates its UI.
 * It then queues the extra-card and to-hand animations and hands control to the local or the
 * remote turn routine.
 */
using UnityEngine;
using message;
using Proto;

public class SM_NEWEXTRACARD : BaseServerPacket
{
	public const int opCode = 51;
    public const string opCommand = "getExtraCard";
    public int duelId;
    public int cardMatchId;
    public int cardTemplate;

    public SM_NEWEXTRACARD(IPacketReader reader)
    {
        duelId = reader.ReadI();
        cardMatchId = reader.ReadI();
        cardTemplate = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_NEWEXTRACARD p = new SM_NEWEXTRACARD(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }

	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;

        MatchCard drawCard = null;

        // Only the local player's card is initialised with its template id. An opponent's card
        // gets its match id and owner only. Apart from this and the turn routine called at the
        // end, both branches run the same steps, including resetting iCastType to 0.
        if (tPngine.iPlayerId == duelId)
        {
            tPngine.iCastType = 0;
            drawCard = new MatchCard();
            drawCard.TestInit(cardMatchId, cardTemplate, duelId);

            tPngine.iPlayers[duelId].CreatExtra(drawCard);

            tPngine.iCardMap.Add(drawCard.matchId, drawCard);

            tPngine.iUIMatch.CreateExtraCard(duelId, drawCard);

            tPngine.iActionManager.AddExtraCardSet(cardMatchId, duelId, 8, 0.8f);
            tPngine.iActionManager.AddCardToHand(cardMatchId, duelId, 0.8f);

            tPngine.DoHumanTurn();
        }
        else
        {
            tPngine.iCastType = 0;
            drawCard = new MatchCard();
            drawCard.TestInit(cardMatchId, duelId);
            
            tPngine.iPlayers[duelId].CreatExtra(drawCard);

            tPngine.iCardMap.Add(drawCard.matchId, drawCard);

            tPngine.iUIMatch.CreateExtraCard(duelId, drawCard);

            tPngine.iActionManager.AddExtraCardSet(cardMatchId, duelId, 8, 0.8f);
            tPngine.iActionManager.AddCardToHand(cardMatchId, duelId, 0.8f);

            tPngine.DoAITurn();
        }
	}
}
