/*
 * Builds the bar-fight request. After the opcode, uid and general session it writes the deck id
 * and then the skill id chosen by the caller. Swapping the two writes would change which slot each
 * id lands in.
 */
using System;

public class CS_BARFIGHT : BaseClientPacket
{
    public const Int32 opCode = 1017;
    public const String opCommand = "barFight";

    public Int32 deck;
    public Int32 skill;

    public CS_BARFIGHT(Int32 d_id, Int32 s_id)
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
