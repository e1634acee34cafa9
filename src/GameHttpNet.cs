public static class GameHttpNet {
	// Share types beside the ones callers pass as literals (0 deck edit, 1 merge, 4 card pack).
	public static class NetworkCallbackType {
		public const int Callback_Submitmanualvideo = 2;
		public const int Callback_Manualshareaction = 3;
	}
}
