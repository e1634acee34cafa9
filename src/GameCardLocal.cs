public static class GameCardLocal {
	// Indices of MatchPlayer.playerCards, the same as BaseMatchEngine.E_POS.
	public enum Zone {
		HAND = 1,
		CREATURE,
		EQUIP,
		ECHANT,
		TRAP,
	}
}
