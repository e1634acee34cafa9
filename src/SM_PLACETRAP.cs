/*
 * Moves a cast trap into its owner's trap zone, then queues its move to zone 5 followed by
 * CheckGuild(11). Zone 5 is the same number SM_REMATCH uses for traps.
 */
using UnityEngine;
using message;
using Proto;

public class SM_PLACETRAP : BaseServerPacket
{
	public const int opCode = 21;
	
    public const string opCommand = "castTrap";
    public int duelId;
    public int castCard;
    public int cardTemp;

    public SM_PLACETRAP(IPacketReader reader)
    {
        duelId = reader.ReadI();
        castCard = reader.ReadI();
        cardTemp = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_PLACETRAP p = new SM_PLACETRAP(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
	
	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;

        MatchCard tCard = ((NetMatchPEngine)tPngine).iCardMap[castCard];
        tPngine.iPlayers[duelId].CardToPos(tCard.cardPos, BaseMatchEngine.E_POS.E_POS_TRAP, null);

        // The move time is 1.2, or 0.4 when SM_PREPARESS has set iCastType to 4 or 5, so an
        // already revealed card moves faster.
        float t = 1.2f;
        if (tPngine.iCastType == 4 || tPngine.iCastType == 5)
        {
            t = (float)0.4;
        }
        tPngine.iActionManager.AddCardTransTo(castCard, duelId, 5, t);
		tPngine.iActionManager.AddCheckGuild(11);
	}
}
