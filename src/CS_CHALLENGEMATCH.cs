/*
 * Builds the challenge-match request: opcode, player uid and general session, then the deck id and
 * skill id from the constructor, in that order.
 */
using UnityEngine;
using System;

public class CS_CHALLENGEMATCH : BaseClientPacket
{
    public const Int32 opCode     = 1043;
    public const String opCommand = "challengMatch";

    public Int32 deck;
    public Int32 skill;

    public CS_CHALLENGEMATCH(Int32 d_id, Int32 s_id)
    {
        deck = d_id;
        skill = s_id;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);

        // Deck comes before skill, and neither value is checked.
        this.iPacketWriter.WriteI(this.deck);
        this.iPacketWriter.WriteI(this.skill);
    }
}
