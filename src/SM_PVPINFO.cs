/*
 * Reads no fields from the PvP info message. When run, it shows the localized "ATTRACTION00" text
 * through the game controller's PVPInfo.
 */
using UnityEngine;
using message;
using Proto;

public class SM_PVPINFO : BaseServerPacket
{
	public const int opCode = 59;
    public const string opCommand = "pvpInfo";
	
    public SM_PVPINFO(IPacketReader reader)
    {
    }

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_PVPINFO p = new SM_PVPINFO(reader);
		
		return p;
	}

    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine n_engine)
    {
        BaseGameEngine.GetController().PVPInfo(Localization.Get("ATTRACTION00"));
    }
}
