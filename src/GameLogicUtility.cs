public static class GameLogicUtility {
	// The match type that ExitMatch and MatchUIMain treat as a special (trial) stage.
	public enum MATCH_TYPE {
		SPECIAL = 2,
	}
}
