/*
 * Handles the server's reply to an end-turn request. A nonzero state is logged as an error, and
 * nothing else changes.
 */
using UnityEngine;

public class SM_ENDTURN : BaseServerPacket
{
	public int entState;

	public int duelId;

	public const int opCode = 7;

	public const string opCommand = "makeOver";

	public SM_ENDTURN(IPacketReader reader)
	{
		entState = reader.ReadSucc();
		duelId = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_ENDTURN(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		if (entState != 0)
		{
			Debug.LogError("SM_ENDTURN error " + entState);
		}
	}
}
