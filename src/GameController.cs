/// <summary>
/// Gives guide id FRIEND the value of GuildUI.G_FRIEND, so the two compare equal once cast to the
/// same type.
/// </summary>
public static class GameController {
	public enum GUIDE_ID {
		FRIEND = GuildUI.G_FRIEND,
	}
}
