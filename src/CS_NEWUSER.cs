/*
 * Builds the protobuf new-user packet from the hero and avatar ids and the nickname, then appends
 * the player's guide step records to the message.
 */
using UnityEngine;
using System;
using message;

public class CS_NEWUSER : BaseClientPacket
{
    public const Int32 opCode     = 1048;
    public const String opCommand = "newuser";

    public String nickname;
    public Int32 avatar;
    public Int32 hero;

    public CS_NEWUSER(Int32 h_id, Int32 a_id, String nick)
    {
        this.avatar = a_id;
        this.hero = h_id;
        this.nickname = nick;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.session = BaseGameEngine.GetController().session;
        packet.p_int_1 = hero;
        packet.p_int_2 = avatar;
        packet.p_string_1 = nickname;
        //新手信息初始化
        BaseGameEngine.GetController().playerData.playerStep[0] = 1;
        for (int i = 0; i < BaseGameEngine.GetController().playerData.playerStep.Length; i++)
        {
            packet.guide_step_record.Add(BaseGameEngine.GetController().playerData.playerStep[i]);
        }
    }
}
