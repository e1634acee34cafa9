/// <summary>
/// Gives each card kind the numeric value of the matching CardTemplate TB1_CARD constant, and NUM
/// the value of TB1_CARD_COUNT.
/// </summary>
public static class CSkill {
	public enum TYPE {
		CREATURE = CardTemplate.TB1_CARD_CREATURE,
		EQUIP = CardTemplate.TB1_CARD_EQUIPMENT,
		SKILL = CardTemplate.TB1_CARD_SPELL,
		NUM = CardTemplate.TB1_CARD_COUNT,
	}
}
