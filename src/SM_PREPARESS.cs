/*
 * Puts a card on show before the server resolves it. Depending on pos, the card is created as an
 * extra card, reused from the map, drawn new from the deck, or taken from another player's zone
 * into duelId's hand. The card's type then picks a display code for the show animation. Finally
 * iCastType is set to 4 or 5, so the placement messages that follow use the short 0.4 move.
 */
using UnityEngine;
using message;
using Proto;

public class SM_PREPARESS : BaseServerPacket
{
	public const int opCode = 38;
    public const string opCommand = "prepareSS";
    public int duelId;
    public int cardMatchId;
    public int cardTemplate;
    public int pos;

    public SM_PREPARESS(IPacketReader reader)
    {
        duelId = reader.ReadI();
        cardMatchId = reader.ReadI();
        cardTemplate = reader.ReadI();
        pos = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_PREPARESS p = new SM_PREPARESS(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }

	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        
        MatchCard tCard = null;
        bool isExtra = false;
        int oldPlayer = 0;
        // A pos above 7 creates a new extra card with its template and extra flag. Values 6 and 7
        // reuse the mapped card as extra, and 0 draws a new card. Values 1 to 5, and any negative
        // value, take the mapped card from its current holder.
        if (pos > 7)
        {
            tCard = new MatchCard();
            tCard.TestInit(cardMatchId, cardTemplate, duelId);
            tCard.SetExtraCard(true);

            tPngine.iPlayers[duelId].CreatExtra(tCard);

            tPngine.iCardMap.Add(tCard.matchId, tCard);

            tPngine.iUIMatch.CreateExtraCard(duelId, tCard);

            isExtra = true;
        }
        else if (pos > 5) //redraw
        {
            tCard = tPngine.iCardMap[cardMatchId];
            isExtra = true;
        }
        else if (pos == 0)//from deck
        {
            tCard = new MatchCard();
            tCard.TestInit(cardMatchId, cardTemplate, duelId);

            tPngine.iPlayers[duelId].DrawCard(tCard);

            tPngine.iCardMap.Add(tCard.matchId, tCard);

            tPngine.iUIMatch.SetCardData(duelId, tCard);
        }
        else
        {
            tCard = tPngine.iCardMap[cardMatchId];
            // The holder is read from bits 16–19 before ClearCard runs. The card is then moved
            // from that holder's zones into the hand of the player at duelId.
            oldPlayer = (tCard.cardPos & 983040) >> 16;
            tCard.ClearCard(tPngine.iActionManager);
            tPngine.iPlayers[oldPlayer].CardToPos(tCard.cardPos, BaseMatchEngine.E_POS.E_POS_HAND, tPngine.iPlayers[duelId]);
        }

        // The default display code is 8. Resource cards use 2, hero cards 9, and skill cards with
        // a non-negative baseType1 use 10.
        int baseType = 8;
        if (tCard.cBase.baseType == (int)(MatchCard.CardType.RES))
        {
            baseType = 2;
        }
        if (tCard.cBase.baseType == (int)(MatchCard.CardType.HERO))
        {
            baseType = 9;
        }
        if ((tCard.cBase.baseType == (int)(MatchCard.CardType.SKILL)) && (tCard.cBase.baseType1 >= 0))
        {
            baseType = 10;
        }

        if (isExtra)
        {
            tPngine.iUIMatch.iActionManager.AddExtraCardSet(cardMatchId, duelId, baseType, 0.8f); ;
        }
        else
        {
            tPngine.iUIMatch.iActionManager.AddCardToShown(cardMatchId, baseType, 0.3f);
        }

        tPngine.iCastType = 4;

        // Cast type 5 marks a card whose state has bit 0x10000 set; types 4 and 5 both shorten the
        // next placement animation.
        if ((tCard.state & 0x00010000) == 0x00010000)
        {
            tPngine.iCastType = 5;
        }
	}
}
