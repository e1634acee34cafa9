/// <summary>
/// Numbers the base card kinds from 0 by implicit increment, so TYPE_FRIEND is 1 and TYPE_FORGE is
/// 2.
/// </summary>
public static class Const {
	public enum BASE_CARDS_TYPE {
		TYPE_BASE = 0,
		TYPE_FRIEND,
		TYPE_FORGE,
	}
}
