/// <summary>
/// Reads a result code, duel id, source id and source template. Running it sets the
/// NetMatchPEngine's cast state to 2 and its timer to 1 before acting on the result.
/// </summary>
public class SM_ACT : BaseServerPacket
{
	public const int opCode = 33;

	public const string opCommand = "act";

	public int castState;

	public int duelId;

	public int srcId;

	public int srcCardTemp;

	public SM_ACT(IPacketReader reader)
	{
		castState = reader.ReadSucc();
		duelId = reader.ReadI();
		srcId = reader.ReadI();
		srcCardTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_ACT result = new SM_ACT(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		(baseMatchEngine as NetMatchPEngine).iCastState = 2;
		(baseMatchEngine as NetMatchPEngine).iTimer = 1f;
		// Success queues the cast-end action for srcId with no delay; any other code reports an
		// error on the engine's iLastCastSrc, not on srcId.
		if (castState == 0)
		{
			baseMatchEngine.iActionManager.AddDoCastEnd(srcId, 0f);
		}
		else
		{
			baseMatchEngine.iUIMatch.OnCastError(baseMatchEngine.iLastCastSrc);
		}
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
