/*
 * Refreshes a player's hero-skill cooldown from the server. The value is always stored on the
 * player, but the skill UI is updated only when that player is the one whose turn it is. Unlike
 * SM_HEROSKILL, it leaves the cast state and timer alone.
 */
using UnityEngine;
using message;
using Proto;

public class SM_SKILLSTATE : BaseServerPacket
{
	public const int opCode = 47;
    public const string opCommand = "refreshSkill";
    public int duelId;
    public int skill_coldown;

    public SM_SKILLSTATE(IPacketReader reader)
    {
        duelId = reader.ReadI();
        skill_coldown = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_SKILLSTATE p = new SM_SKILLSTATE(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }

	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;

        tPngine.iPlayers[duelId].playerSkill.actCount = skill_coldown;
        if (duelId == tPngine.iCurrentPlayer)
        {
            tPngine.iUIMatch.SetPlayerSkill(duelId, skill_coldown);
        }
	}
}
