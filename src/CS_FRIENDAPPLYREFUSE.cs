/*
 * Builds the refuse-friend-request packet with the stream writer: opcode, player uid, the
 * applicant's id as a long, then the session, which here comes after the id.
 */
using System;

public class CS_FRIENDAPPLYREFUSE : BaseClientPacket
{
    public const Int32 opCode     = 1021;
    public const String opCommand = "refuseFriendApply";

    public Int64 uId;
    public Int64 tId;

    public CS_FRIENDAPPLYREFUSE(Int64 aTID)
    {
        this.tId = aTID;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);

        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteL(tId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
