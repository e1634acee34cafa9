/*
 * Builds the compose packet. It writes the player's uid and session, then the one integer held in
 * format, which the constructor takes as t.
 */
using UnityEngine;
using System;

public class CS_COMPOSE : BaseClientPacket
{
    public const Int32 opCode = 1013;
    public const String opCommand = "compose";

    public Int32 format;

    public CS_COMPOSE(Int32 t)
    {
        this.format = t;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(this.format);
    }
}
