/*
 * Builds the instance-battle request. After the opcode, player uid and general session it writes
 * the deck, skill and story ids as integers, then the friend id as a long.
 */
using UnityEngine;
using System;

public class CS_INSTANCEMATCH : BaseClientPacket
{
    public const Int32 opCode     = 1011;
    public const String opCommand = "instance";

    public Int32 deck;
    public Int32 skill;
    public Int32 story;
    public Int64 friendId;

    public CS_INSTANCEMATCH(Int32 d_id, Int32 s_id, Int32 st_id, Int64 fr_id)
    {
        deck = d_id;
        skill = s_id;
        story = st_id;
        friendId = fr_id;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(deck);
        this.iPacketWriter.WriteI(skill);
        this.iPacketWriter.WriteI(story);
        // The friend id is the only long field and is written last.
        this.iPacketWriter.WriteL(friendId);
    }
}
