/*
 * Builds the protobuf delete-friend packet. It fills the shared message with the command, the
 * local player as uid and sender, the friend's id as receiver, and the general session.
 */
using UnityEngine;
using System;
using message;

public class CS_FRIENDDELET : BaseClientPacket
{
    public const Int32 opCode     = 1023;
    public const String opCommand = "deleteFriend";

    public Int64 uid;
    public Int64 tid;

    public CS_FRIENDDELET(Int64 aTID)
    {
        this.tid = aTID;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.sender = BaseGameEngine.GetController().playerData.uId;
        packet.receiver = tid;
        packet.session = BaseGameEngine.GetController().session;
    }
}
