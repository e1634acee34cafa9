/*
 * Puts a cast creature on its owner's board. The card is made permanent first and then moved into
 * the creature zone. A move to zone 2 is then queued, lasting 1.2, or 0.4 after SM_PREPARESS has
 * set cast type 4 or 5, and is followed by CheckGuild(2).
 */
using UnityEngine;
using message;
using Proto;

public class SM_SUMMONCREATURE : BaseServerPacket
{
	public const int opCode = 9;
    public const string opCommand = "castCreature";
    public int duelId;
    public int castCard;
    public int cardIndex;

    public SM_SUMMONCREATURE(IPacketReader reader)
    {
        duelId = reader.ReadI();
        castCard = reader.ReadI();
        cardIndex = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_SUMMONCREATURE p = new SM_SUMMONCREATURE(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
	
	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;

        MatchCard tCard = tPngine.iCardMap[castCard];
        // CardToPermanent is given the action manager, so any effects it queues come before the
        // move animation queued below.
        tCard.CardToPermanent(tPngine.iActionManager);
        tPngine.iPlayers[duelId].CardToPos(tCard.cardPos, BaseMatchEngine.E_POS.E_POS_CREATURE, null);

        float t = 1.2f;
        if (tPngine.iCastType == 4 || tPngine.iCastType == 5)
        {
            t = (float)0.4;
        }
        tPngine.iActionManager.AddCardTransTo(castCard, duelId, 2, t);
        tPngine.iActionManager.AddCheckGuild(2);
	}
}
