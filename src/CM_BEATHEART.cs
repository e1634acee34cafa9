/*
 * Builds the heartbeat packet sent during a match. It carries the caller's uid and the
 * controller's match session, not the general session.
 */
using UnityEngine;
using System;

public class CM_BEATHEART: BaseClientPacket
{
    public const Int32 opCode     = 54;
    public const String opCommand = "beatheart";

    public Int64 uId;

    public CM_BEATHEART(Int64 uid)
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
