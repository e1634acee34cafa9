/// <summary>
/// Re-exposes GuildUI's G_SHOP and G_SpecialStory codes, plus a zero constant.
/// </summary>
public static class Teach {
	public const int TEACH_SHOP = GuildUI.G_SHOP;
	public const int TEACH_SPECIAL = GuildUI.G_SpecialStory;
	public const int TEACH_SPECIAL_0 = 0;
}
