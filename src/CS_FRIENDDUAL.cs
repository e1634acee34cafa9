/*
 * Builds a stream-written packet: opcode, player uid, the target id as a long, and the general
 * session last, so the session follows the target.
 */
using UnityEngine;
using System;

public class CS_FRIENDDUAL : BaseClientPacket
{
    public const Int32 opCode     = 1030;
    public const String opCommand = "sendCh";

    public Int64 uid;
    public Int64 tid;

    public CS_FRIENDDUAL(Int64 aTID)
    {
        this.tid = aTID;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteL(tid);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
