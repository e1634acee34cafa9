// Replacement of the NGUI UI kit: Localization, the key to text lookup. The game's loader hands the
// dictionary it read from Csv/Localization over through Set.
using System.Collections.Generic;

public static class Localization
{
	static string iLanguage;
	static Dictionary<string, string> iDictionary = new Dictionary<string, string>();

	public static string language
	{
		get { return iLanguage; }
	}

	public static void Set(string language, Dictionary<string, string> dictionary)
	{
		iLanguage = language;
		iDictionary = dictionary ?? new Dictionary<string, string>();
	}

	/// <summary>
	/// The text for the key, or the key itself when the dictionary lacks it.
	/// </summary>
	public static string Get(string key)
	{
		string val;
		if (key != null && iDictionary.TryGetValue(key, out val))
		{
			return val;
		}
		return key;
	}

	public static bool Exists(string key)
	{
		return key != null && iDictionary.ContainsKey(key);
	}
}
