/*
 * Copies a player's current and maximum mana from the server into the match player, then queues a
 * mana display update keyed by the player's matchId.
 */
using UnityEngine;
using message;
using Proto;

public class SM_MANA : BaseServerPacket
{
	public const int opCode = 11;
    public const string opCommand = "mana";
    public int duelId;
    public int mana;
    public int manaMax;

    public SM_MANA(IPacketReader reader)
    {
        duelId = reader.ReadI();
        // The wire sends the maximum before the current value, the reverse of the field order, so
        // these two reads must stay in this order.
        manaMax = reader.ReadI();
        mana = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_MANA p = new SM_MANA(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
	
	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        tPngine.iPlayers[duelId].playerMp = mana;
        tPngine.iPlayers[duelId].playerMaxMp = manaMax;
        tPngine.iActionManager.AddPlayerMp(tPngine.iPlayers[duelId].matchId, mana, manaMax, 0);
	}
}
