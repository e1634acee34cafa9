/*
 * Resolves a trap that counters a card. The target is cleared and moved from its current holder's
 * zones to the graveyard, with its owner's player as the destination. The trap-to-target effect is
 * then queued, followed by the to-grave animation under the card's owner.
 */
using UnityEngine;
using message;
using Proto;

public class SM_TRAPCOUNTER : BaseServerPacket
{
	public const int opCode = 23;
    public const string opCommand = "counter";
    public int duelId;
    public int trapId;
    public int trapCardTemp;
    public int tgtId;
    public int tgtCardTemp;

    public SM_TRAPCOUNTER(IPacketReader reader)
    {
        duelId = reader.ReadI();
        trapId = reader.ReadI();
        trapCardTemp = reader.ReadI();
        tgtId = reader.ReadI();
        tgtCardTemp = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_TRAPCOUNTER p = new SM_TRAPCOUNTER(reader);
			
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
	
	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine tPngine = n_engine as BaseMatchEngine;

        MatchCard loseC = tPngine.iCardMap[tgtId];
        // The holder read from bits 16–19 and loseC.owner are kept separate: the card leaves the
        // holder's zones but lands in the owner's grave.
        int losePlayer = (loseC.cardPos & 0X000F0000) >> 16;
        loseC.ClearCard(tPngine.iActionManager);
        tPngine.iPlayers[losePlayer].CardToPos(loseC.cardPos, BaseMatchEngine.E_POS.E_POS_GRAVE, tPngine.iPlayers[loseC.owner]);
        tPngine.iActionManager.AddShowEffect(trapId, tgtId, 0, 2, 0.8f);
        tPngine.iActionManager.AddCardToGrave(tgtId, loseC.owner, 0.3f, 6);
	}
}
