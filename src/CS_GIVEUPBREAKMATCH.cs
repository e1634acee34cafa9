/*
 * Builds the give-up-battle packet, which takes no arguments. It writes just the opcode and the
 * controller's player uid and general session.
 */
using System;

public class CS_GIVEUPBREAKMATCH : BaseClientPacket
{
    public const Int32 opCode     = 1055;
    public const String opCommand = "giveupBattle";

    public CS_GIVEUPBREAKMATCH()
    {
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
