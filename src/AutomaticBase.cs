public static class AutomaticBase {
	// The friend-card guide (T05005, bit 2) shares the forge guides' slot (T05006 bit 0, T05008 bit 1).
	public enum GuideStep {
		Smelting = GuildUI.G_Forge,
		FriendCard = GuildUI.G_Forge,
	}
}
