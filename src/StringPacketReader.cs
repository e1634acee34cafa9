/*
 * Reads fields from a text packet split on a separator character,
 * StringPacketWriter.iHolder[level], keeping one cursor per nesting level. Each Read call takes
 * the next token at the current level and advances that cursor. Numeric reads return 0 when the
 * tokens run out or a token does not parse. SetLevel and ReadPackge step into a nested token by
 * splitting it with the next level's separator; the two-slot arrays hold only levels 0 and 1.
 */
using System;

public class StringPacketReader : IPacketReader
{
	/// <summary>
	/// Tokens per level. Only the constructor's level and any level entered through SetLevel are
	/// filled.
	/// </summary>
	private string[][] iReadArray;

	/// <summary>
	/// Next token index per level, starting at the constructor's off_set for its own level.
	/// </summary>
	private int[] iReadCount;

	private int iLevel;

	public StringPacketReader(byte[] byte_buff, int off_set, int level = 0)
	{
		this.iLevel = level;
		this.iReadCount = new int[2];
		this.iReadCount[level] = off_set;
		// The whole buffer is decoded as UTF-8 before splitting, so off_set counts tokens, not
		// bytes.
		string source = System.Text.Encoding.UTF8.GetString(byte_buff);
		this.iReadArray = new string[2][];
		this.iReadArray[level] = source.Split(new char[]
		{
			StringPacketWriter.iHolder[level]
		});
	}

	public StringPacketReader(string str_buff, int off_set, int level = 0)
	{
		this.iLevel = level;
		this.iReadCount = new int[2];
		this.iReadCount[level] = off_set;
		this.iReadArray = new string[2][];
		this.iReadArray[level] = str_buff.Split(new char[]
		{
			StringPacketWriter.iHolder[level]
		});
	}

	public StringPacketReader(string[] str_array, int off_set, int level = 0)
	{
		this.iLevel = level;
		this.iReadCount = new int[2];
		this.iReadCount[level] = off_set;
		this.iReadArray = new string[2][];
		this.iReadArray[level] = str_array;
	}

	public long ReadUId()
	{
		return this.ReadL();
	}

	public int ReadSucc()
	{
		return this.ReadI();
	}

	public string ReadSession()
	{
		return this.ReadT(0);
	}

	public double ReadD()
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			double re;
			// The cursor advances even when parsing fails, so a bad token yields 0.0 and is
			// skipped. Tokens "x","7" give 0.0 here, then 7 from a following ReadI.
			// double.TryParse uses the current culture for the decimal separator.
			if (double.TryParse(this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++], out re))
			{
				return re;
			}
		}
		return 0.0;
	}

	public short ReadS()
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			short re;
			if (short.TryParse(this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++], out re))
			{
				return re;
			}
		}
		return 0;
	}

	public byte ReadB()
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			byte re;
			// Values outside 0 to 255 fail to parse and return 0 after the token is consumed.
			if (byte.TryParse(this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++], out re))
			{
				return re;
			}
		}
		return 0;
	}

	public float ReadF()
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			float re;
			if (float.TryParse(this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++], out re))
			{
				return re;
			}
		}
		return 0f;
	}

	public int ReadI()
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			int re;
			if (int.TryParse(this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++], out re))
			{
				return re;
			}
		}
		return 0;
	}

	public long ReadL()
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			long re;
			if (long.TryParse(this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++], out re))
			{
				return re;
			}
		}
		return 0L;
	}

	public string ReadT(int len = 0)
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			return this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++];
		}
		// Past the end this returns an empty string and leaves the cursor where it is.
		return string.Empty;
	}

	public object ReadPackge(BaseServerPacket.GetPacket getPacketFunc)
	{
		if (this.iReadArray[this.iLevel].Length > this.iReadCount[this.iLevel])
		{
			// The nested token goes to a new reader one level deeper, which splits it with that
			// level's separator and starts at its first part. This reader's cursor moves past the
			// whole token.
			StringPacketReader packetReader = new StringPacketReader(this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++], 0, this.iLevel + 1);
			return getPacketFunc(packetReader);
		}
		return null;
	}

	public void SetLevel(int level)
	{
		// Going deeper consumes the next token at the current level, splits it into the new level
		// and resets that level's cursor. It needs a remaining token, or the index throws. Going
		// back up only switches levels, so the outer cursor resumes where it stopped.
		if (level > this.iLevel)
		{
			this.iReadCount[level] = 0;
			this.iReadArray[level] = this.iReadArray[this.iLevel][this.iReadCount[this.iLevel]++].Split(new char[]
			{
				StringPacketWriter.iHolder[level]
			});
			this.iLevel = level;
		}
		else
		{
			this.iLevel = level;
		}
	}
}
