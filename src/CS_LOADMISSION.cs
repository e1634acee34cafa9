/*
 * Builds the load-mission-record request. It writes the player's uid and general session, then the
 * integer type from the constructor, unchecked.
 */
using UnityEngine;
using System;

public class CS_LOADMISSION : BaseClientPacket
{
    public const Int32 opCode = 1008;
    public const String opCommand = "loadMissionRecord";

    public Int32 type;

    public CS_LOADMISSION(Int32 t)
    {
        this.type = t;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(type);
    }
}
