/*
 * Applies the server's result for a hero-skill use. It stores the new skill cooldown on the player
 * and refreshes the skill button only when that player is the one whose turn it is. It then sets
 * the net engine's cast state to 2 and its timer to 1.
 */
using UnityEngine;
using message;
using Proto;

public class SM_HEROSKILL : BaseServerPacket
{
	public const int opCode = 39;
    public const string opCommand = "heroSkill";
    public int succ;
    public int duelId;
    public int skill;
    public int target;
    public int skill_coldown;

    public SM_HEROSKILL(IPacketReader reader)
    {
        // succ is read first but checked last, so the cooldown, UI and cast state are applied even
        // when it is nonzero; a nonzero value only adds a log entry.
        succ = reader.ReadSucc();
        duelId = reader.ReadI();
        skill = reader.ReadI();
        target = reader.ReadI();
        skill_coldown = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_HEROSKILL p = new SM_HEROSKILL(reader);
		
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
        ((NetMatchPEngine)tPngine).iCastState = 2;
        ((NetMatchPEngine)tPngine).iTimer = 1;
        if (succ == 0)
        {
            
        }
        else
        {
            UnityEngine.Debug.LogError("SM_HEROSKILL error " + succ);
        }
	}
}
