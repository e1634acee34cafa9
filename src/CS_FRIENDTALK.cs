/*
 * Builds the protobuf chat packet to a friend. The local player is uid and sender, the friend is
 * receiver, and the message text and name go into p_string_1 and p_string_2.
 */
using System;
using message;

public class CS_FRIENDTALK : BaseClientPacket
{
    public const Int32 opCode     = 1026;
    public const String opCommand = "talk";

    public Int64 uid;
    public Int64 tid;
    public String message;
    public String name;

    public CS_FRIENDTALK(Int64 aTID, String aMessage, String aName)
    {
        this.tid = aTID;
        this.message = aMessage;
        this.name = aName;
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.sender = BaseGameEngine.GetController().playerData.uId;
        packet.receiver = tid;
        packet.session = BaseGameEngine.GetController().session;
        // Both strings go into the message unchanged, with no length cap.
        packet.p_string_1 = this.message;
        packet.p_string_2 = name;
    }
}
