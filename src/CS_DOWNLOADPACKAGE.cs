/*
 * Builds the download-package request, a packet with no arguments. It is made of the opcode plus
 * the controller's player uid and general session, taken at write time.
 */
using System;

public class CS_DOWNLOADPACKAGE : BaseClientPacket
{
    public const Int32 opCode = 1059;
    public const String opCommand = "downloadPackgae";

    public CS_DOWNLOADPACKAGE()
    {
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
