/*
 * Sets the global enchant when the server reports success. The card id and template id are stored
 * on the engine, where SM_EFFECTSTART compares sourceIndex against them. The template's first
 * skill supplies the effect that is shown between the set and enable actions. A nonzero state is
 * only logged.
 */
using UnityEngine;

public class SM_GLOBECHANT : BaseServerPacket
{
	public int castState;

	public int duelId;

	public int echCard;

	public int echTemp;

	public const int opCode = 60;

	public const string opCommand = "setGlobalEnchant";

	public SM_GLOBECHANT(IPacketReader reader)
	{
		castState = reader.ReadSucc();
		duelId = reader.ReadI();
		echCard = reader.ReadI();
		echTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_GLOBECHANT(reader);
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		if (castState == 0)
		{
			// Both ids must be stored before SM_EFFECTSTART handles effects whose source is this
			// enchant.
			baseMatchEngine.iGlobeEchantId = echCard;
			baseMatchEngine.iGlobeEchantTempId = echTemp;
			CardTemplate gameCard = GameLoader.Instance().GetGameCard(baseMatchEngine.iGlobeEchantTempId);
			MatchSkill[] skills = gameCard.skills;
			int skillContEff = skills[0].GetSkillContEff();
			baseMatchEngine.iActionManager.AddSetGlobeEchant(0.8f);
			// SM_EFFECTSTART uses this same fixed source id for global-enchant effects.
			baseMatchEngine.iActionManager.AddShowEffect(1073741824, 1073741824, skillContEff, 2, 0f);
			baseMatchEngine.iActionManager.AddEnableGlobeEchant(echTemp, 1f);
		}
		else
		{
			Debug.LogError("SM_GLOBECHANT error " + castState);
		}
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
