/*
 * Applies damage from an effect to a player or a creature and queues its display. The source and
 * skill shown come from the tops of the iEffSrc and iEffSkill stacks that SM_EFFECTSTART pushes;
 * when these are empty, srcId and 0 are used instead. tgtValue is subtracted from HP, while
 * effValue only drives the floating number.
 */
using UnityEngine;

public class SM_EFFECTDAMAGE : BaseServerPacket
{
	public int srcId;

	public int srcCardTemp;

	public int tgtId;

	public int tgtCardTemp;

	public int effValue;

	public int effAttrib;

	public int tgtValue;

	public const int opCode = 19;

	public const string opCommand = "effectDamage";

	public SM_EFFECTDAMAGE(IPacketReader reader)
	{
		srcId = reader.ReadI();
		srcCardTemp = reader.ReadI();
		tgtId = reader.ReadI();
		tgtCardTemp = reader.ReadI();
		effValue = reader.ReadI();
		effAttrib = (int)reader.ReadL();
		tgtValue = (int)reader.ReadL();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_EFFECTDAMAGE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		int effSource = srcId;
		int effSkill = 0;
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		if (baseMatchEngine.iEffSrc.Count > 0)
		{
			effSource = baseMatchEngine.iEffSrc.Peek();
		}
		if (baseMatchEngine.iEffSkill.Count > 0)
		{
			effSkill = baseMatchEngine.iEffSkill.Peek();
		}
		int playerIndex = 0;
		// Ids above 5000 are players at index tgtId minus 10000; other ids are cards in iCardMap.
		if (tgtId > 5000)
		{
			playerIndex = tgtId - 10000;
			MatchPlayer matchPlayer = baseMatchEngine.iPlayers[playerIndex];
			matchPlayer.playerHp -= tgtValue;
		}
		else
		{
			MatchCard matchCard = baseMatchEngine.iCardMap[tgtId];
			matchCard.hp -= tgtValue;
			playerIndex = (matchCard.cardPos & 0xF0000) >> 16;
		}
		baseMatchEngine.iActionManager.AddShowEffect(effSource, tgtId, effSkill, 3, 0f);
		// A zero effValue shows no number, but the effect is still shown.
		if (effValue != 0)
		{
			baseMatchEngine.iActionManager.AddShowEffectText(srcId, tgtId, -effValue, 0f);
		}
	}
}
