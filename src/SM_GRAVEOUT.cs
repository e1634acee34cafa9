/*
 * Handles the server's grave-to-outplay message. The constructor reads duelId, cardId and cardTemp
 * in wire order, and RunImpl looks up the card by cardId and asks the player at duelId to move it
 * from its current packed position to the out zone.
 */
using UnityEngine;
using message;
using Proto;

public class SM_GRAVEOUT : BaseServerPacket
{
    public const int opCode = 42;
    public const string opCommand = "grave2outplay";
    public int duelId;
    public int cardId;
    public int cardTemp;
    
    public SM_GRAVEOUT(IPacketReader reader)
    {
        duelId = reader.ReadI();
        cardId = reader.ReadI();
        cardTemp = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_GRAVEOUT p = new SM_GRAVEOUT(reader);
		
		return p;
	}
	
	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;


        MatchCard tCard = ((NetMatchPEngine)tPngine).iCardMap[cardId];
        // No animation or guide step is queued here, unlike the placement messages; only the
        // player's zones change.
        tPngine.iPlayers[duelId].CardToPos(tCard.cardPos, BaseMatchEngine.E_POS.E_POS_OUT, null);
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
}
