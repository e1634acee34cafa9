/*
 * Builds the protobuf set-friend-card packet. The card id from the constructor goes into p_int_1,
 * alongside the command, the player's uid and the general session.
 */
using UnityEngine;
using System;
using message;

public class CS_FRIENDCARDSET : BaseClientPacket
{
    public const Int32 opCode = 1027;
    public const String opCommand = "setFriendCard";

    public Int64 uid;
    public Int32 cardTID;

    public CS_FRIENDCARDSET(Int32 aCardTID)
    {
        this.cardTID = aCardTID;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.p_int_1 = cardTID;
        packet.session = BaseGameEngine.GetController().session;
    }
}
