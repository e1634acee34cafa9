/*
 * Builds the continue-battle packet, which takes no arguments. It writes only the opcode and the
 * controller's uid and general session, read at write time.
 */
using System;

public class CS_CONTINUEBREAKMATCH : BaseClientPacket
{
    public const Int32 opCode = 1056;
    public const String opCommand = "continueBattle";

    public CS_CONTINUEBREAKMATCH()
    {        
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
