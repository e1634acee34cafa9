using System;
using System.Collections.Generic;

/// <summary>
/// Bad-word filter over the words of Resources/filterWord (split on '|' by the callers). Words
/// match anywhere in the text, ignoring case.
/// </summary>
public class StringFilter
{
	private List<string> iWords = new List<string>();

	/// <summary>
	/// Blank entries (the file's trailing line break, an empty field) are skipped, since an empty
	/// word would match every text.
	/// </summary>
	public void Init(string[] words)
	{
		iWords.Clear();
		if (words == null)
		{
			return;
		}
		for (int i = 0; i < words.Length; i++)
		{
			if (words[i] == null)
			{
				continue;
			}
			string word = words[i].Trim();
			if (word.Length > 0)
			{
				iWords.Add(word);
			}
		}
	}

	public bool Find(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return false;
		}
		for (int i = 0; i < iWords.Count; i++)
		{
			if (str.IndexOf(iWords[i], StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each found word becomes one '*' per character, e.g. "you idiot" gives "you *****". Where
	/// words overlap, the longest one starting at a position is masked.
	/// </summary>
	public string Replace(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return str;
		}
		char[] chars = str.ToCharArray();
		for (int pos = 0; pos < str.Length; pos++)
		{
			int len = 0;
			for (int i = 0; i < iWords.Count; i++)
			{
				string word = iWords[i];
				if (word.Length > len && pos + word.Length <= str.Length
				    && string.Compare(str, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0)
				{
					len = word.Length;
				}
			}
			for (int j = 0; j < len; j++)
			{
				chars[pos + j] = '*';
			}
		}
		return new string(chars);
	}
}
