// Replacement of the NGUI UI kit: NGUIText, the label markup rules.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	static readonly string[] SYMBOLS = { "[-]", "[b]", "[/b]", "[i]", "[/i]", "[u]", "[/u]", "[s]", "[/s]",
		"[sub]", "[/sub]", "[sup]", "[/sup]", "[/url]" };

	/// <summary>
	/// When a markup symbol starts at index ([rrggbb], [rrggbbaa], [-], [b], [i], [u], [s], [sub],
	/// [sup], their closing forms, [url=...]), moves index past it and returns true.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		if (text == null || index < 0 || index + 2 >= text.Length || text[index] != '[')
		{
			return false;
		}
		for (int i = 0; i < SYMBOLS.Length; i++)
		{
			if (string.CompareOrdinal(text, index, SYMBOLS[i], 0, SYMBOLS[i].Length) == 0)
			{
				index += SYMBOLS[i].Length;
				return true;
			}
		}
		if (string.CompareOrdinal(text, index, "[url=", 0, 5) == 0)
		{
			int close = text.IndexOf(']', index + 5);
			if (close > 0)
			{
				index = close + 1;
				return true;
			}
			return false;
		}
		if (IsColor(text, index + 1, 6) && index + 7 < text.Length && text[index + 7] == ']')
		{
			index += 8;
			return true;
		}
		if (IsColor(text, index + 1, 8) && index + 9 < text.Length && text[index + 9] == ']')
		{
			index += 10;
			return true;
		}
		return false;
	}

	static bool IsColor(string text, int start, int count)
	{
		if (start + count > text.Length)
		{
			return false;
		}
		for (int i = start; i < start + count; i++)
		{
			char ch = text[i];
			bool hex = (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
			if (!hex)
			{
				return false;
			}
		}
		return true;
	}
}
