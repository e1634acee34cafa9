/*
 * Builds the surrender packet for a match. It writes the caller's uid followed by the controller's
 * match session, fetched at write time.
 */
using UnityEngine;
using System;

public class CM_SURRENDER: BaseClientPacket
{
    public const Int32 opCode     = 46;
    public const String opCommand = "resign";

    public Int64 uId;

    public CM_SURRENDER(Int64 uid)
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
