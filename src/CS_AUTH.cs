/*
 * Builds the authorize packet. It sends the player's uid and session, followed by the integer
 * passed to the constructor and stored in authed. Uid and session are read at write time.
 */
using UnityEngine;
using System;

public class CS_AUTH : BaseClientPacket
{
    public const Int32 opCode = 1051;
    public const String opCommand = "authorize";

    public Int32 authed;

    public CS_AUTH(Int32 conned)
    {
        authed = conned;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(authed);
    }
}
