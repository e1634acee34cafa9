/*
 * Turns one framed body from the server into a server packet. The bytes are decoded as a protobuf
 * Message, its cmd selects a creator registered in the constructor, and that creator builds the
 * packet from a ProtoPacketReader over the message. GetPacket reports its outcome through state: 0
 * on success, the byte length when decoding fails, and -1 when no creator is registered for cmd.
 */
using System;
using ProtoBuf;
using IO = System.IO;
using message;

public class GameProtoPacketFatory : BasePacketFactroy
{
    /// <summary>
    /// Several opcodes share one creator: 1010, 1011 and 1070 use SS_STORYMATCH, 1033 and 1034 use
    /// SS_CHALLENGEEXIT, and 1006 and 1043 use SS_PVP. A repeated opcode would make AddHandler
    /// throw and end construction.
    /// </summary>
    public GameProtoPacketFatory()
    {
        this.AddHandler(1001, SH_REGIST.CreatePacket);
        this.AddHandler(1002, SH_LOGIN.CreatePacket);
        
        this.AddHandler(1060, SH_VISITORREGISTER.CreatePacket);
        this.AddHandler(1061, SH_VISITORLOGIN.CreatePacket);
        
        this.AddHandler(1062, SS_ACCOUNTBIND.CreatePacket);
        this.AddHandler(1063, SS_ACCOUNTRELEASE.CreatePacket);
        
        this.AddHandler(1003, SS_READUSER.CreatePacket);
        this.AddHandler(1004, SS_READUSERCARDS.CreatePacket);
        this.AddHandler(1005, SS_READUSERDECKS.CreatePacket);
        this.AddHandler(1022, SS_READFRIENDS.CreatePacket);
        this.AddHandler(1019, SS_READFRIENDAPPLY.CreatePacket);
        this.AddHandler(1038, SS_READFRIENDMESSAGE.CreatePacket);
        this.AddHandler(1059, SS_DOWNLOADPACKAGE.CreatePacket);
        this.AddHandler(1024, SS_READOTHERS.CreatePacket);
        this.AddHandler(1018, SS_FRIENDADD.CreatePacket);
        this.AddHandler(1020, SS_FRIENDAPPLY.CreatePacket);
        this.AddHandler(1021, SS_FRIENDAPPLYREFUSE.CreatePacket);
        this.AddHandler(1023, SS_FRIENDDELET.CreatePacket);
        this.AddHandler(1028, SS_FRIENDCARDGET.CreatePacket);
        this.AddHandler(1027, SS_FRIENDCARDSET.CreatePacket);
        this.AddHandler(1025, SS_UPDATEFRIENDSTATUS.CreatePacket);
        this.AddHandler(1026, SS_FRIENDTALK.CreatePacket);
        this.AddHandler(1042, SS_PLAYER2PLAYER.CreatePacket);
        
        this.AddHandler(1006, SS_PVP.CreatePacket);
        
        this.AddHandler(1007, SS_SAVEUSERDECK.CreatePacket);
        this.AddHandler(1008, SS_LOADMISSION.CreatePacket);
        this.AddHandler(1068, SS_LOADSPECIALMESSION.CreatePacket);
        this.AddHandler(1069, SS_UPDATESPECIALMISSION.CreatePacket);
        this.AddHandler(1010, SS_STORYMATCH.CreatePacket);
        this.AddHandler(1011, SS_STORYMATCH.CreatePacket);
        this.AddHandler(1070, SS_STORYMATCH.CreatePacket);
        this.AddHandler(1012, SS_DECOMPOSE.CreatePacket);
        this.AddHandler(1013, SS_COMPOSE.CreatePacket);
        this.AddHandler(1040, SS_TESTCHARGE.CreatePacket);
        this.AddHandler(1035, SS_BUY.CreatePacket);
        this.AddHandler(1036, SS_OPENCARDS.CreatePacket);
        this.AddHandler(1030, SS_CHALLENGE.CreatePacket);
        this.AddHandler(1032, SS_CHALLENGEACCEPT.CreatePacket);
        this.AddHandler(1033, SS_CHALLENGEEXIT.CreatePacket);
        this.AddHandler(1034, SS_CHALLENGEEXIT.CreatePacket);
        this.AddHandler(1031, SS_CHALLENGERECIEVED.CreatePacket);
        this.AddHandler(1048, SS_NEWUSER.CreatePacket);
        this.AddHandler(1029, SS_NEWBATTLE.CreatePacket);
        this.AddHandler(1043, SS_PVP.CreatePacket);
        this.AddHandler(1046, SS_READTOWNHALL.CreatePacket);
        this.AddHandler(1047, SS_TOWNHALLREWARD.CreatePacket);
        this.AddHandler(1016, SS_LADDER.CreatePacket);
        this.AddHandler(1014, SS_READLADDER.CreatePacket);
        this.AddHandler(1015, SS_READLADDERRANKED.CreatePacket);
        this.AddHandler(1017, SS_BARFIGHT.CreatePacket);
        this.AddHandler(1049, SS_SELECTCARDBACK.CreatePacket);
        this.AddHandler(1052, SS_RELOADHERO.CreatePacket);
        this.AddHandler(1054, SS_READBREAKMATCH.CreatePacket);
        this.AddHandler(1056, SS_CONTINUEBREAKMATCH.CreatePacket);
        this.AddHandler(1055, SS_GIVEUPBREAKMATCH.CreatePacket);
        this.AddHandler(1058, SS_READEVENTS.CreatePacket);
        this.AddHandler(1057, SS_UPDATEEVENT.CreatePacket);
        this.AddHandler(1071, SS_READQUEST.CreatePacket);
        this.AddHandler(1072, SS_UPDATEQUEST.CreatePacket);
        
        this.AddHandler(1064, SS_SKIPGUILD.CreatePacket);
        this.AddHandler(1039, SS_KEEPALIVE.CreatePacket);
        this.AddHandler(1066, SS_ATTRACTION.CreatePacket);
    }

    public override BaseServerPacket GetPacket(byte[] byte_buff, int offset, int length, ref int state)
    {
        // A zero length means the rest of the buffer, so offset 4 in a 20-byte array reads 16
        // bytes.
        if (length == 0)
            length = byte_buff.Length - offset;
        IO.MemoryStream ms = new IO.MemoryStream(byte_buff, offset, length);
        Message proto = null;
        try
        {
            proto = ProtoBuf.Serializer.Deserialize<Message>(ms);
        }
        catch (Exception e)
        {
            // The failing body is logged as two uppercase hex digits per byte, followed by the
            // exception; the null result comes with state set to the byte count.
            string buf = String.Empty;
            for (int i = offset; i < offset + length; i++)
            {
                buf += String.Format("{0:X2}", byte_buff[i]);
            }
            UnityEngine.Debug.Log("s-in: /" + length + "/" + buf);
            UnityEngine.Debug.LogException(e);
            state = length;
            return null;
        }
        // An opcode with no creator is logged and yields null with state -1, even though the
        // decode succeeded.
        if (!this.iPacketHandlers.ContainsKey(proto.cmd))
        {
            UnityEngine.Debug.Log("Not find " + proto.cmd + "handler in GameProtoPacketFatory");
            state = -1;
            return null;
        }
        BaseServerPacket.GetPacket get = this.iPacketHandlers[proto.cmd];
        ProtoPacketReader r = new ProtoPacketReader(proto);
        // The as cast yields null, with state still 0, when a creator returns something other than
        // a BaseServerPacket.
        BaseServerPacket ret = get(r) as BaseServerPacket;
        state = 0;
        return ret;
    }
}
