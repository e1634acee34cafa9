/*
 * Builds the protobuf challenge-exit packet. The target id goes into the generic long slot p_ll_1
 * rather than receiver, next to the player's uid and general session.
 */
using UnityEngine;
using System;
using message;

public class CS_CHALLENGEXIT : BaseClientPacket
{
    public const Int32 opCode = 1034;
    public const String opCommand = "friendChallengeE";

    public Int64 tid;

    public CS_CHALLENGEXIT(Int64 aTID)
    {
        this.tid = aTID;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.p_ll_1 = tid;
        packet.session = BaseGameEngine.GetController().session;
    }
}
