/*
 * Builds a battle request that sends deck, skill and story ids after the opcode, player uid and
 * general session. Its layout matches the instance request without the trailing friend id.
 */
using UnityEngine;
using System;

public class CS_NEWBATTLE : BaseClientPacket
{
    public const Int32 opCode     = 1029;
    public const String opCommand = "guild";

    public Int32 deck;
    public Int32 skill;
    public Int32 story;

    public CS_NEWBATTLE(Int32 d_id, Int32 s_id, Int32 st_id)
    {
        deck = d_id;
        skill = s_id;
        story = st_id;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(deck);
        this.iPacketWriter.WriteI(skill);
        this.iPacketWriter.WriteI(story);
    }
}
