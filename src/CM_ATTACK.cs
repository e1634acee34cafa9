/*
 * Builds the attack packet for a match. The caller-supplied uid is written after the opcode,
 * followed by src and then tgt as integers.
 */
using UnityEngine;
using System;

public class CM_ATTACK: BaseClientPacket
{
    public const Int32 opCode     = 12;
    public const String opCommand = "attack";

    public Int64 uId;
    public Int32 src;
    public Int32 tgt;

    public CM_ATTACK(Int64 uid, Int32 src, Int32 tgt)
    {
        this.uId = uid;
        this.src = src;
        this.tgt = tgt;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        // Writing src before tgt fixes their positions in the packet.
        this.iPacketWriter.WriteUId(this.uId);
        this.iPacketWriter.WriteI(this.src);
        this.iPacketWriter.WriteI(this.tgt);
    }
}
