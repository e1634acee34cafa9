// CardTemplate.baseType bounds, as MatchUICard's literals: race at 0, attack up to 1, tokens below 2.
public static class EBaseType {
	public const int CARDBT_HERO = 0;
	public const int CARDBT_CREAT = 1;
	public const int CARDBT_WEAPON = 2;
}
