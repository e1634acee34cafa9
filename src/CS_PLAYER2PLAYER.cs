/*
 * Builds the protobuf player-to-player packet. The target uid goes in p_ll_1 and the two state
 * codes in p_int_2 and p_int_3, alongside the command, the player's uid and the general session.
 * Both states are passed through without checks.
 */
using UnityEngine;
using System;
using message;

public class CS_PLAYER2PLAYER : BaseClientPacket
{
    public const Int32 opCode     = 1042;
    public const String opCommand = "player2player";

    public Int64 tUId;
    public Int32 rState;
    public Int32 pState;


    public CS_PLAYER2PLAYER(Int64 tgt_id, Int32 reqState, Int32 pstate)
    {
        this.tUId = tgt_id;
        this.rState = reqState;
        this.pState = pstate;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.session = BaseGameEngine.GetController().session;
        packet.p_ll_1 = tUId;
        packet.p_int_2 = rState;
        packet.p_int_3 = pState;
    }
}
