/*
 * Builds the load-interrupted-battle request, a packet with no arguments. It holds the opcode,
 * player uid and general session, all read when WriteImpl runs.
 */
using System;

public class CS_READBREAKMATCH : BaseClientPacket
{
    public const Int32 opCode = 1054;
    public const String opCommand = "loadInterruptBattle";

    public CS_READBREAKMATCH()
    {
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
