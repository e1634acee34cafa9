/*
 * Builds the protobuf get-friend-card request. It sets only the command, the player's uid and the
 * general session on the shared message.
 */
using System;
using message;

public class CS_FRIENDCARDGET : BaseClientPacket
{
    public const Int32 opCode = 1028;
    public const String opCommand = "getFriendCard";

    public CS_FRIENDCARDGET()
    {
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.session = BaseGameEngine.GetController().session;
    }
}
