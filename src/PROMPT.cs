// ShowPop's back_func: the number of buttons, as the literal callers pass it.
public static class PROMPT {
	public const int OK = 1;
	public const int YESNO = 2;
}
