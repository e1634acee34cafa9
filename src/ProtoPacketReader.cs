/*
 * Presents a protobuf message.Message through the sequential IPacketReader interface, so packet
 * constructors that read values one by one also work on protobuf packets. Each typed read advances
 * its own counter over a fixed set of numbered fields: ints over p_int_1 to p_int_5, longs over
 * p_ll_1 to p_ll_4 and strings over p_string_1 to p_string_4. The order of calls in a packet
 * constructor therefore decides which field each value comes from, and a reader cannot be rewound.
 * Double, short, byte, float and nested-packet reads throw NotSupportedException.
 */
using System;
using ProtoBuf;

public class ProtoPacketReader : IPacketReader
{
	private IExtensible iPacket;

	private int iIntCount;

	private int iLongCount;

	private int iStringCount;

	public ProtoPacketReader(IExtensible p)
	{
		// A null message is replaced by an empty one so the field reads below have an object to
		// read from.
		if (p == null)
		{
			iPacket = new message.Message();
		}
		else
		{
			iPacket = p;
		}
	}

	public IExtensible GetProto()
	{
		return iPacket;
	}

	public long ReadUId()
	{
		return (iPacket as message.Message).uid;
	}

	public int ReadSucc()
	{
		return (iPacket as message.Message).succ;
	}

	public string ReadSession()
	{
		return (iPacket as message.Message).session;
	}

	public double ReadD()
	{
		throw new NotSupportedException();
	}

	public short ReadS()
	{
		throw new NotSupportedException();
	}

	public byte ReadB()
	{
		throw new NotSupportedException();
	}

	public float ReadF()
	{
		throw new NotSupportedException();
	}

	public int ReadI()
	{
		int result = 0;
		// After five int reads, further ReadI calls borrow from the long fields; e.g. a sixth
		// ReadI returns p_ll_1 cast to int and advances the long counter.
		if (iIntCount < 5)
		{
			switch (iIntCount)
			{
			case 0:
				result = (iPacket as message.Message).p_int_1;
				break;
			case 1:
				result = (iPacket as message.Message).p_int_2;
				break;
			case 2:
				result = (iPacket as message.Message).p_int_3;
				break;
			case 3:
				result = (iPacket as message.Message).p_int_4;
				break;
			case 4:
				result = (iPacket as message.Message).p_int_5;
				break;
			}
			iIntCount++;
		}
		else
		{
			result = (int)ReadL();
		}
		return result;
	}

	public long ReadL()
	{
		long result = 0L;
		// From the fifth call on no case matches, so 0 is returned while the counter still
		// advances.
		switch (iLongCount)
		{
		case 0:
			result = (iPacket as message.Message).p_ll_1;
			break;
		case 1:
			result = (iPacket as message.Message).p_ll_2;
			break;
		case 2:
			result = (iPacket as message.Message).p_ll_3;
			break;
		case 3:
			result = (iPacket as message.Message).p_ll_4;
			break;
		}
		iLongCount++;
		return result;
	}

	/// <summary>
	/// len is ignored; the value comes only from the next p_string field.
	/// </summary>
	public string ReadT(int len)
	{
		string result = null;
		switch (iStringCount)
		{
		case 0:
			result = (iPacket as message.Message).p_string_1;
			break;
		case 1:
			result = (iPacket as message.Message).p_string_2;
			break;
		case 2:
			result = (iPacket as message.Message).p_string_3;
			break;
		case 3:
			result = (iPacket as message.Message).p_string_4;
			break;
		}
		iStringCount++;
		return result;
	}

	public object ReadPackge(BaseServerPacket.GetPacket getPacketFunc)
	{
		throw new NotSupportedException();
	}

	public void SetLevel(int level)
	{
	}
}
