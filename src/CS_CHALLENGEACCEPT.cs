/*
 * Builds the protobuf reply to a challenge. Roles are reversed compared with sending one: the
 * local player is the receiver, the challenger's id is the sender, and the accept code goes in
 * p_int_1.
 */
using System;
using message;

public class CS_CHALLENGEACCEPT : BaseClientPacket
{
    public const Int32 opCode     = 1032;
    public const String opCommand = "challengeAccept";

    public Int64 tid;
    public Int32 accept;

    public CS_CHALLENGEACCEPT(Int64 aTID, Int32 acc)
    {
        this.tid = aTID;
        this.accept = acc;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.receiver = BaseGameEngine.GetController().playerData.uId;
        packet.sender = tid;
        packet.session = BaseGameEngine.GetController().session;
        packet.p_int_1 = accept;
    }
}
