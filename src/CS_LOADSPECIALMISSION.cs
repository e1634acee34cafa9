/*
 * Builds the load-special-mission request, a packet with no arguments. It holds the opcode, player
 * uid and general session, taken from the controller at write time.
 */
using System;

public class CS_LOADSPECIALMISSION : BaseClientPacket
{
    public const Int32 opCode = 1068;

    public const String opCommand = "loadSpecialMission";

    public CS_LOADSPECIALMISSION()
    {
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
