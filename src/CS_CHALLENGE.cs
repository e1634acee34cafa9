/*
 * Builds the protobuf friend-challenge packet, and the writer must be a ProtoPacketWriter or the
 * cast throws. WriteImpl sets the message's command, the player as both uid and sender, the target
 * as receiver, and the general session.
 */
using System;
using UnityEngine;
using message;
public class CS_CHALLENGE : BaseClientPacket
{
    public const Int32 opCode     = 1030;
    public const String opCommand = "friendChallenge";

    public Int64 tid;

    public CS_CHALLENGE(Int64 aTID)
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
