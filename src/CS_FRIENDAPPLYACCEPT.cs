/*
 * Builds the protobuf accept-friend-request packet. It sets the local player as uid and sender,
 * the applicant id as receiver, and the general session. Only tId comes from the constructor.
 */
using System;
using message;

public class CS_FRIENDAPPLYACCEPT : BaseClientPacket
{
    public const Int32 opCode     = 1020;
    public const String opCommand = "acceptFriendApply";

    public Int64 uId;
    public Int64 tId;

    public CS_FRIENDAPPLYACCEPT(Int64 aTID)
    {
        this.tId = aTID;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.sender = BaseGameEngine.GetController().playerData.uId;
        packet.receiver = tId;
        packet.session = BaseGameEngine.GetController().session;
    }
}
