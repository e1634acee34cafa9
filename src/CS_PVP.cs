/*
 * Builds the PvP match request. After the opcode, player uid and general session it writes the
 * deck id and then the skill id from the constructor. Keeping deck before skill preserves the
 * packet layout.
 */
using UnityEngine;
using System;

public class CS_PVP : BaseClientPacket
{
    public const Int32 opCode     = 1006;
    public const String opCommand = "pvp";

    public Int32 deck;
    public Int32 skill;

    public CS_PVP(Int32 d_id, Int32 s_id)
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
