public static class GameDefines {
	public enum DECK_COMBINATION {
		DC_OK = GameDeck.VALID_OK,
	}

	// lastMatch.matchType values: trial 2 (ExitMatch returns to the special list), friend challenge 5
	public enum FREE_GAMETYPE {
		FGT_FREE = 0,
		FGT_TRAINING = 2,
		FGT_CHALLENGE = 5,
		FGT_FRIEND = 8,
	}

	public enum GUIDE_STATUS {
		CLOSED = 0,
	}

	public enum GUIDE_STATUS_TYPE {
		PREPARE_STATUS = GuildUI.G_PVE,
	}

	public enum GUIDE_TEACH_ID {
		PERPARE_SCENE = 3,
	}

	// Four heroes: ProfUnlockUI shows TH1 to TH4.
	public enum HERO_IDS {
		HERO_ID_MAX = 4,
	}

	public enum ITEM_LOCK_STATE {
		ILS_NONE = 0,
		ILS_LOCKED = 1,
	}

	public enum PREPARE_GUIDE_BIT {
		PREPARE_SKILL = 0,
	}

	public enum PREPARE_TEACH_STEP {
		SKILL = 12,
	}
}
