/*
 * Reads a user id from the server's matchmaking-timeout message and, when run, calls
 * CancelBattle(1) on the match engine.
 */
using UnityEngine;
using message;
using Proto;

public class SM_NOMATCH : BaseServerPacket
{
	public const int opCode = 49;
    public const string opCommand = "matchTimeup";

    public long uId;

    public SM_NOMATCH(IPacketReader reader)
    {
        uId = reader.ReadUId();
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_NOMATCH p = new SM_NOMATCH(reader);
		
		return p;
	}
	
	public override void RunImpl(INetEngine n_engine)
	{
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        tPngine.CancelBattle(1);
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
}
