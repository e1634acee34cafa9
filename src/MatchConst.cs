public static class MatchConst {
	// SM_PHASE values: 1 turn start, 2 draw, 3 act (BaseMatchEngine.MATCH_STATE_*).
	public enum MatchPhase {
		SELFDRAW = BaseMatchEngine.MATCH_STATE_TURNDRAWCARD,
		ACT = BaseMatchEngine.MATCH_STATE_TURNACT,
	}

	public enum UserActionState {
		NONE = 0,
		CARD_DETAIL,
		CAST_ENTER,
		CAST_ON_SELECT,
	}
}
