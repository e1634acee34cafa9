/*
 * Builds the protobuf friend-apply packet. The message's command, uid and sender describe the
 * local player, the receiver is the target id, and the general session is attached.
 */
using System;
using message;

public class CS_FRIENDADD : BaseClientPacket
{
    public const Int32 opCode     = 1018;
    public const String opCommand = "friendApply";

    public Int64 tid;

    public CS_FRIENDADD(Int64 aTID)
    {
        this.tid = aTID;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.sender = BaseGameEngine.GetController().playerData.uId;
        packet.receiver = tid;
        packet.session = BaseGameEngine.GetController().session;
    }
}
