public static class MatchType {
	// The scripted tutorial battles (OnMatchPrepare type 4), which show no redraw panel.
	public const int CAMPAIGN = 4;
}
