/*
 * Opens an effect. A new action stack is started, and the source id and continuous-effect id of
 * the skill are resolved and pushed onto iEffSrc and iEffSkill, where SM_EFFECTDAMAGE reads them
 * and SM_EFFECTEND pops them. The source is the global enchant, a card below 5000, or otherwise a
 * player at sourceIndex minus 10000, and each case maps it to a different source id.
 */
using UnityEngine;

public class SM_EFFECTSTART : BaseServerPacket
{
	public int duelId;

	public int sourceIndex;

	public int sourceCardId;

	public int skillID;

	public const int opCode = 44;

	public const string opCommand = "effectStart";

	public SM_EFFECTSTART(IPacketReader reader)
	{
		duelId = reader.ReadI();
		sourceIndex = reader.ReadI();
		sourceCardId = reader.ReadI();
		skillID = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_EFFECTSTART(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		int effSource = sourceIndex;
		int contEff = -1;
		// iEffActType is consumed here and reset to 0; SM_CASTCARD sets it to 1 when iCastType is
		// 0.
		baseMatchEngine.iActionManager.StartNewStack(baseMatchEngine.iEffActType);
		baseMatchEngine.iEffActType = 0;
		if (sourceIndex == baseMatchEngine.iGlobeEchantId)
		{
			effSource = 1073741824;
			CardTemplate gameCard = GameLoader.Instance().GetGameCard(baseMatchEngine.iGlobeEchantTempId);
			MatchSkill[] skills = gameCard.skills;
			// skillID is 1-based. skillID 1 gives index 0, whose effect id is pushed but not
			// shown.
			int skillIndex = skillID - 1;
			if (skillIndex >= skills.Length)
			{
				contEff = -1;
			}
			else
			{
				contEff = skills[skillIndex].GetSkillContEff();
				if (skillIndex > 0)
				{
					baseMatchEngine.iActionManager.AddShowEffect(effSource, effSource, contEff, 2, 0f);
				}
			}
		}
		else if (sourceIndex < 5000)
		{
			MatchCard matchCard = baseMatchEngine.iCardMap[sourceIndex];
			// This keeps bits 9 to 11, so 0xC00 gives 6 and passes the check.
			int posArea = (matchCard.cardPos & 0xF00) >> 9;
			if (posArea >= 6 && (matchCard.cBase.baseType <= 1 || (matchCard.cBase.baseType == 2 && matchCard.cBase.baseType1 == 0)))
			{
				baseMatchEngine.iActionManager.AddStackFlag(matchCard.matchId << 4);
			}
			// Cards with baseType 2 and baseType1 above 0 show the effect on their owning player
			// instead of on themselves.
			if (matchCard.cBase.baseType == 2 && matchCard.cBase.baseType1 > 0)
			{
				int index = (matchCard.cardPos & 0xF0000) >> 16;
				effSource = baseMatchEngine.iPlayers[index].matchId;
			}
			int cardSkillIndex = skillID - 1;
			MatchSkill[] skills2 = matchCard.cBase.skills;
			if (cardSkillIndex >= 0 && cardSkillIndex < skills2.Length)
			{
				contEff = skills2[cardSkillIndex].GetSkillContEff();
				baseMatchEngine.iActionManager.AddShowEffect(effSource, effSource, contEff, 2, 0f);
			}
			else
			{
				contEff = -1;
				// An out-of-range skill number pushes -1 and logs a warning.
				Debug.LogWarning("Effstart Error: cardMatchId " + sourceIndex + "/skillNo " + skillID);
			}
		}
		else
		{
			int playerId = sourceIndex - 10000;
			effSource = playerId + 805306368;
			MatchPlayerSkill playerSkill = baseMatchEngine.iPlayers[playerId].playerSkill;
			MatchSkill[] skills3 = playerSkill.skillBase.skills;
			contEff = skills3[0].GetSkillContEff();
			baseMatchEngine.iActionManager.AddShowEffect(effSource, effSource, contEff, 2, 0f);
		}
		baseMatchEngine.iEffSrc.Push(effSource);
		baseMatchEngine.iEffSkill.Push(contEff);
	}
}
