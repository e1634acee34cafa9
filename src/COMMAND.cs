public static class COMMAND {
	public const int NONE = 0;

	public static class CHECK {
		// The command state SetCanSelectSlot gives a card that can be played (UI_MARK_SELECT).
		public const int Card = 2;
	}
}
