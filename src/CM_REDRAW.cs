/*
 * Builds the redraw packet. It holds only the opcode and the uid passed to the constructor, with
 * no session attached.
 */
using UnityEngine;
using System;

public class CM_REDRAW : BaseClientPacket
{
    public const Int32 opCode = 5;
    public const String opCommand = "redraw";

    public Int64 uId;

    public CM_REDRAW(Int64 uid)
    {
        this.uId = uid;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
    }
}
