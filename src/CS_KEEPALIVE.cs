/*
 * Builds the keep-alive packet, which has no arguments. It carries only the opcode plus the
 * player's uid and general session, read at write time.
 */
using System;

public class CS_KEEPALIVE : BaseClientPacket
{
    public const Int32 opCode = 1039;
    public const String opCommand = "keepalive";

    public CS_KEEPALIVE()
    {
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
