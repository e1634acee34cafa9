/*
 * Builds the load-friend-applications request. It carries only the opcode and the controller's
 * player uid and general session, read when WriteImpl runs.
 */
using UnityEngine;
using System;

public class CS_READFRIENDAPPLY : BaseClientPacket
{
    public const Int32 opCode     = 1019;
    public const String opCommand = "loadFriendApply";

    public CS_READFRIENDAPPLY()
    {
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
