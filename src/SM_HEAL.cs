/*
 * Applies a server heal to either a hero or a card, then queues the visual feedback. RunImpl adds
 * healValue to the target's hp and works out the owning player. It then queues a show-effect whose
 * source and skill are taken from the engine's effect-source and effect-skill collections when
 * those are non-empty.
 */
using UnityEngine;
using message;
using Proto;

public class SM_HEAL : BaseServerPacket
{
	public const int opCode = 35;
    public const string opCommand = "heal";
    public int duelId;
    public int tgtId;
    public int tgtCardTemp;
    public int healValue;

    public SM_HEAL(IPacketReader reader)
    {
        duelId = reader.ReadI();
        tgtId = reader.ReadI();
        tgtCardTemp = reader.ReadI();
        healValue = reader.ReadI();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_HEAL p = new SM_HEAL(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
	
	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        int losePlayer = 0;

        // Targets above 5000 are heroes, whose ids are 10000 plus the player index, so tgtId 10001
        // heals player 1.
        if (tgtId > 5000)
        {
            losePlayer = tgtId - 10000;
            MatchPlayer loseP = tPngine.iPlayers[losePlayer];
            // healValue is added here and below, so a positive value raises hp.
            loseP.playerHp += healValue;
        }
        else
        {
            MatchCard loseC = tPngine.iCardMap[tgtId];
            loseC.hp += healValue;
            // Bits 16–19 of cardPos hold the owning player: cardPos 0x10403 gives (0x10403 &
            // 0xF0000) >> 16 = 1.
            losePlayer = (loseC.cardPos & 983040) >> 16;
        }

        int effSrc = 0;
        int effSkill = 0;
        // Peek reads without removing, so the source and skill stay in place for later messages;
        // an empty collection leaves 0.
        if (tPngine.iEffSrc.Count > 0)
        {
            effSrc = tPngine.iEffSrc.Peek();
        }
        if (tPngine.iEffSkill.Count > 0)
        {
            effSkill = tPngine.iEffSkill.Peek();
        }

        tPngine.iActionManager.AddShowEffect(effSrc, 
                                                 tgtId,
                                                 effSkill,
                                                 3);
        // A zero heal still plays the effect but shows no number.
        if (healValue != 0)
        {
            tPngine.iActionManager.AddShowEffectText(0, tgtId, healValue, 0f);
        }
	}
}
