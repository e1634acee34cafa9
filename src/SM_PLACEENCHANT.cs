/*
 * Moves a cast enchantment into its owner's enchant zone, then queues its move to zone 4 followed
 * by CheckGuild(11). Zone 4 is the same number SM_REMATCH uses for enchants.
 */
using UnityEngine;
using message;
using Proto;

public class SM_PLACEENCHANT : BaseServerPacket
{
	public const int opCode = 25;
	
    public const string opCommand = "castEnchant";
    public int duelId;
    public int cardId;
    public int cardTemp;

    public SM_PLACEENCHANT(IPacketReader reader)
    {
        duelId = reader.ReadI();
        cardId = reader.ReadI();
        cardTemp = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_PLACEENCHANT p = new SM_PLACEENCHANT(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }

	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;

        MatchCard tCard = ((NetMatchPEngine)tPngine).iCardMap[cardId];
        tPngine.iPlayers[duelId].CardToPos(tCard.cardPos, BaseMatchEngine.E_POS.E_POS_ECHANT, null);

        // The move time is 1.2, or 0.4 when iCastType is 4 or 5, which SM_PREPARESS sets after
        // showing the card, so an already revealed card moves faster.
        float t = 1.2f;
        if (tPngine.iCastType == 4 || tPngine.iCastType == 5)
        {
            t = (float)0.4;
        }
        tPngine.iActionManager.AddCardTransTo(cardId, duelId, 4, t);
		tPngine.iActionManager.AddCheckGuild(11);
	}
}
