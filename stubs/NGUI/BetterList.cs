// Replacement of the NGUI UI kit: BetterList, the kit's growable list (ByteReader.ReadCSV returns one).
using System;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] grown = new T[buffer == null ? 8 : buffer.Length * 2];
			if (buffer != null)
			{
				Array.Copy(buffer, grown, size);
			}
			buffer = grown;
		}
		buffer[size++] = item;
	}

	public void Clear()
	{
		size = 0;
	}

	/// <summary>
	/// A new array of the list's items.
	/// </summary>
	public T[] ToArray()
	{
		T[] items = new T[size];
		if (size > 0)
		{
			Array.Copy(buffer, items, size);
		}
		return items;
	}
}
