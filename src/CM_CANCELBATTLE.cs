/*
 * Builds the cancel-battle packet. The uid and reason code from the constructor are written after
 * the opcode, uid first, with no session.
 */
using UnityEngine;
using System;

public class CM_CANCELBATTLE: BaseClientPacket
{
    public const Int32 opCode     = 52;
    public const String opCommand = "cancelbattle";

    public Int64 uId;
    public Int32 because;

    public CM_CANCELBATTLE(Int64 uid, Int32 be)
    {
        this.because = be;
        this.uId = uid;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
        this.iPacketWriter.WriteI(this.because);   
    }
}
