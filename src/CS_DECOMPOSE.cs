/*
 * Builds the decompose packet. After the opcode, player uid and session it writes the single
 * target integer from the constructor, with no range check.
 */
using UnityEngine;
using System;

public class CS_DECOMPOSE : BaseClientPacket
{
    public const Int32 opCode     = 1012;
    public const String opCommand = "decompose";

    public Int32 target;

    public CS_DECOMPOSE(Int32 t)
    {
        this.target = t;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(this.target);
    }
}
