/*
 * Builds the redraw-confirm packet. Like the redraw packet it writes only opcode and uid, and
 * differs in its numeric opcode.
 */
using UnityEngine;
using System;

public class CM_REDRAWCONFIRM: BaseClientPacket
{
    public const Int32 opCode     = 56;
    public const String opCommand = "redraw";

    public Int64 uId;

    public CM_REDRAWCONFIRM(Int64 uid)
    {
        this.uId = uid;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
    }
}
