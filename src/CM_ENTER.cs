/*
 * Builds the match-entry packet: opcode, the caller's uid, then the controller's match session,
 * which is read at write time rather than at construction.
 */
using UnityEngine;
using System;

public class CM_ENTER: BaseClientPacket
{
    public const Int32 opCode     = 1;
    public const String opCommand = "enter";

    public Int64 uId;

    public CM_ENTER(Int64 uid)
    {
        uId = uid;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().matchSession);
    }
}
