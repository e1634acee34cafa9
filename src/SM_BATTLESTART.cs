/*
 * On a succ of 0, puts the match engine into cast state 2 with a 0.8 timer and queues a battle
 * from srcId to tgtId with a 1.2 argument. Any other code is only logged and leaves the engine
 * unchanged.
 */
using UnityEngine;

public class SM_BATTLESTART : BaseServerPacket
{
	public const int opCode = 14;

	public const string opCommand = "battleStart";

	public int castState;

	public int srcId;

	public int srcCardTemp;

	public int tgtId;

	public int tgtCardTemp;

	public SM_BATTLESTART(IPacketReader reader)
	{
		// Read order is succ first, then four ints.
		castState = reader.ReadSucc();
		srcId = reader.ReadI();
		srcCardTemp = reader.ReadI();
		tgtId = reader.ReadI();
		tgtCardTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_BATTLESTART result = new SM_BATTLESTART(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		if (castState == 0)
		{
			baseMatchEngine.iCastState = 2;
			baseMatchEngine.iTimer = 0.8f;
			baseMatchEngine.iActionManager.AddDoBattle(srcId, tgtId, 1.2f);
		}
		else
		{
			Debug.LogError("SM_BATTLESTART error " + castState);
		}
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
