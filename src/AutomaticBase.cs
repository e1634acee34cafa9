public static class AutomaticBase {
	// The friend-card guide (T05005, bit 2) shares the forge's guide slot, whose bits 0 and 1 are
	// the forge guides T05006 and T05008.
	public enum GuideStep {
		Smelting = GuildUI.G_Forge,
		FriendCard = GuildUI.G_Forge,
	}
}
