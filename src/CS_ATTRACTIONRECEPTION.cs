/*
 * Builds the attraction-reception packet: opcode, the controller's player uid and session, then
 * the single integer id from the constructor. Uid and session are read when WriteImpl runs.
 */
using System;

public class CS_ATTRACTIONRECEPTION : BaseClientPacket
{
    public const Int32 opCode     = 1067;
    public const String opCommand = "attractionReception";

    public Int32 id;

    public CS_ATTRACTIONRECEPTION(Int32 aId)
    {
        this.id = aId;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(id);
    }
}
