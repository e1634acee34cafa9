// Replacement of the NGUI UI kit: ByteReader, reads text lines and CSV rows out of downloaded or
// bundled bytes (UTF-8; a byte-order mark at the start is skipped).
using System.Text;
using UnityEngine;

public class ByteReader
{
	string iText;
	int iOffset = 0;

	public ByteReader(byte[] bytes)
	{
		iText = bytes == null ? "" : Encoding.UTF8.GetString(bytes);
		if (iText.Length > 0 && iText[0] == '\uFEFF')
		{
			iOffset = 1;
		}
	}

	public ByteReader(TextAsset asset)
	{
		iText = asset == null || asset.text == null ? "" : asset.text;
		if (iText.Length > 0 && iText[0] == '\uFEFF')
		{
			iOffset = 1;
		}
	}

	public bool canRead
	{
		get { return iOffset < iText.Length; }
	}

	/// <summary>
	/// The next non-empty line without its line break, or null at the end of the text.
	/// </summary>
	public string ReadLine()
	{
		while (iOffset < iText.Length && iText[iOffset] < ' ')
		{
			iOffset++;
		}
		return ReadRawLine();
	}

	string ReadRawLine()
	{
		if (iOffset >= iText.Length)
		{
			return null;
		}
		int end = iOffset;
		while (end < iText.Length && iText[end] != '\n' && iText[end] != '\r')
		{
			end++;
		}
		string line = iText.Substring(iOffset, end - iOffset);
		if (end < iText.Length && iText[end] == '\r' && end + 1 < iText.Length && iText[end + 1] == '\n')
		{
			end++;
		}
		iOffset = end + 1;
		return line;
	}

	/// <summary>
	/// One row of comma-separated fields, or null at the end of the text. A field may be wrapped in
	/// double quotes to hold commas or line breaks; "" inside quotes is one quote. As the kit did, a
	/// written \n in a field becomes a line break. Each call returns a new list.
	/// </summary>
	public BetterList<string> ReadCSV()
	{
		string line = ReadLine();
		if (line == null)
		{
			return null;
		}
		BetterList<string> fields = new BetterList<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		int i = 0;
		while (true)
		{
			if (i >= line.Length)
			{
				if (quoted)
				{
					// The quoted field goes on in the next line.
					string next = ReadRawLine();
					if (next != null)
					{
						field.Append('\n');
						line = next;
						i = 0;
						continue;
					}
				}
				fields.Add(field.ToString().Replace("\\n", "\n"));
				return fields;
			}
			char ch = line[i++];
			if (quoted)
			{
				if (ch != '"')
				{
					field.Append(ch);
				}
				else if (i < line.Length && line[i] == '"')
				{
					field.Append('"');
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (ch == ',')
			{
				fields.Add(field.ToString().Replace("\\n", "\n"));
				field.Length = 0;
			}
			else if (ch == '"' && field.Length == 0)
			{
				quoted = true;
			}
			else
			{
				field.Append(ch);
			}
		}
	}
}
