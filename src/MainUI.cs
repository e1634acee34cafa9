public static class MainUI {
	// MainMenuUI's item 0 opens the PvP prepare screen.
	public enum MAIN_TAB {
		TAB_MATCH = 0,
	}
}
