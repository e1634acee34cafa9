/*
 * Builds the ladder-match request: opcode, player uid and general session, then the deck id and
 * skill id from the constructor, deck first. The write order fixes each value's position in the
 * packet.
 */
using UnityEngine;
using System;

public class CS_LADDER : BaseClientPacket
{
    public const Int32 opCode = 1016;
    public const String opCommand = "ladder";

    public Int32 deck;
    public Int32 skill;

    public CS_LADDER(Int32 d_id, Int32 s_id)
    {
        deck = d_id;
        skill = s_id;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(deck);
        this.iPacketWriter.WriteI(skill);
    }
}
