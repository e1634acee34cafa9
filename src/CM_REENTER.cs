/*
 * Builds the match re-entry packet: opcode, the caller's uid, then the match session. The session
 * is read from the controller when WriteImpl runs, not stored.
 */
using UnityEngine;
using System;

public class CM_REENTER: BaseClientPacket
{
    public const Int32 opCode     = 57;
    public const String opCommand = "reEnter";

    public Int64 uId;

    public CM_REENTER(Int64 uid)
    {
        this.uId = uid;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().matchSession);
    }
}
