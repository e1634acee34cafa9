/*
 * Builds the "act" match packet. After the opcode it writes the caller-supplied uid, then the
 * source and target integers in that order.
 */
using UnityEngine;
using System;

public class CM_ACT: BaseClientPacket
{
    public const Int32 opCode     = 33;
    public const String opCommand = "act";

    public Int64 uId;
    public Int32 src;
    public Int32 tgt;

    /// <summary>
    /// Takes uid from the caller rather than from the controller's player data.
    /// </summary>
    public CM_ACT(Int64 uid, Int32 src, Int32 tgt)
    {
        this.uId = uid;
        this.src = src;
        this.tgt = tgt;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
        this.iPacketWriter.WriteI(this.src);
        this.iPacketWriter.WriteI(this.tgt);
    }
}
