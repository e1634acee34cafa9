/// <summary>
/// Message-box kinds as int constants; MB_OK_CANCEL equals PROMPT.YESNO, so PopUI's back key
/// presses the second button.
/// </summary>
public static class NGUIMessageBox {
	public static class BoxType {
		public const int MB_OK_CANCEL = 2;
	}
}
