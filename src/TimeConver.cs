using System;
using System.Text;

public static class TimeConver
{
	private static readonly int[] ROMAN_VALUES = {1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1};
	private static readonly string[] ROMAN_SYMBOLS = {"M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I"};

	/// <summary>
	/// Unix seconds in the device's local time. The flags pick year, month, day, hour and minute;
	/// date parts are joined by sep, time parts by ':', and the two groups by a space. For example
	/// (".", false, true, true, true, true) gives "12.13 10:05".
	/// </summary>
	public static string UnixToString(long time, string sep, bool isYear, bool isMonth, bool isDay, bool isHour, bool isMinute)
	{
		DateTime date = DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
		StringBuilder dateStr = new StringBuilder();
		if (isYear)
		{
			dateStr.Append(date.Year.ToString("D4"));
		}
		if (isMonth)
		{
			if (dateStr.Length > 0)
			{
				dateStr.Append(sep);
			}
			dateStr.Append(date.Month.ToString("D2"));
		}
		if (isDay)
		{
			if (dateStr.Length > 0)
			{
				dateStr.Append(sep);
			}
			dateStr.Append(date.Day.ToString("D2"));
		}
		StringBuilder timeStr = new StringBuilder();
		if (isHour)
		{
			timeStr.Append(date.Hour.ToString("D2"));
		}
		if (isMinute)
		{
			if (timeStr.Length > 0)
			{
				timeStr.Append(':');
			}
			timeStr.Append(date.Minute.ToString("D2"));
		}
		if (dateStr.Length > 0 && timeStr.Length > 0)
		{
			dateStr.Append(' ');
		}
		return dateStr.ToString() + timeStr.ToString();
	}

	/// <summary>
	/// 1 gives "I", 4 "IV", 14 "XIV". Zero and negative numbers give an empty string.
	/// </summary>
	public static string IntToRoman(int num)
	{
		StringBuilder ret = new StringBuilder();
		for (int i = 0; i < ROMAN_VALUES.Length; i++)
		{
			while (num >= ROMAN_VALUES[i])
			{
				ret.Append(ROMAN_SYMBOLS[i]);
				num -= ROMAN_VALUES[i];
			}
		}
		return ret.ToString();
	}
}
