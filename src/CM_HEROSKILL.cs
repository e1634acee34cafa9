/*
 * Builds the hero-skill packet for a match. After the opcode it writes the caller's uid, the
 * source id and the target id, in that order.
 */
using UnityEngine;
using System;

public class CM_HEROSKILL: BaseClientPacket
{
    public const Int32 opCode = 39;
    public const String opCommand = "heroSkill";

    public Int64 uId;
    public Int32 src;
    public Int32 tgt;

    public CM_HEROSKILL(Int64 uid, Int32 src, Int32 tgt)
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
