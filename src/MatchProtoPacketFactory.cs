/*
 * Turns protobuf-encoded server messages into match packet objects. The constructor fills the
 * inherited iPacketHandlers table with opcode-to-factory entries. The byte overload deserializes a
 * message.Message and passes it to the message overload. That overload looks up the handler by the
 * message's cmd field, wraps the message in a ProtoPacketReader and calls the handler. Some
 * factories serve several opcodes: SM_TRAPEND parses 24, 28, 29 and 40, and SM_ENTER parses 1 and
 * 57. The state argument comes back as 0 when a handler ran and -1 when cmd is unknown.
 */
using System.IO;
using UnityEngine;

public class MatchProtoPacketFactory : BasePacketFactroy
{
	/// <summary>
	/// Each entry maps a cmd value to a static CreatePacket. A packet type with no entry here is
	/// rejected by GetPacket with state -1. Some entries use the class's opCode constant and others
	/// a literal, so a literal has to equal the cmd value the server sends.
	/// </summary>
	public MatchProtoPacketFactory()
	{
		AddHandler(2002, SSM_AUTH.CreatePacket);
		AddHandler(1, SM_ENTER.CreatePacket);
		AddHandler(2, SM_DUELSTART.CreatePacket);
		AddHandler(3, SM_PHASE.CreatePacket);
		AddHandler(4, SM_DRAWCARD.CreatePacket);
		AddHandler(5, SM_REDRAW.CreatePacket);
		AddHandler(6, SM_TURNSTART.CreatePacket);
		AddHandler(7, SM_ENDTURN.CreatePacket);
		AddHandler(8, SM_CASTCARD.CreatePacket);
		AddHandler(9, SM_SUMMONCREATURE.CreatePacket);
		AddHandler(10, SM_CREATURESTATE.CreatePacket);
		AddHandler(11, SM_MANA.CreatePacket);
		AddHandler(SM_BATTLEDAMAGE.opCode, SM_BATTLEDAMAGE.CreatePacket);
		AddHandler(SM_BATTLESTART.opCode, SM_BATTLESTART.CreatePacket);
		AddHandler(15, SM_PERRESET.CreatePacket);
		AddHandler(16, SM_CREATUREDIE.CreatePacket);
		AddHandler(17, SM_DECKEMPTY.CreatePacket);
		AddHandler(18, SM_GAMEOVER.CreatePacket);
		AddHandler(19, SM_EFFECTDAMAGE.CreatePacket);
		AddHandler(21, SM_PLACETRAP.CreatePacket);
		AddHandler(22, SM_TRAPSTART.CreatePacket);
		AddHandler(23, SM_TRAPCOUNTER.CreatePacket);
		AddHandler(24, SM_TRAPEND.CreatePacket);
		AddHandler(25, SM_PLACEENCHANT.CreatePacket);
		AddHandler(SM_ADDTOKEN.opCode, SM_ADDTOKEN.CreatePacket);
		AddHandler(28, SM_TRAPEND.CreatePacket);
		AddHandler(29, SM_TRAPEND.CreatePacket);
		AddHandler(30, SM_EQUIPARMOR.CreatePacket);
		AddHandler(32, SM_DISCARD.CreatePacket);
		AddHandler(SM_ACT.opCode, SM_ACT.CreatePacket);
		AddHandler(34, SM_DECKTOHANDS.CreatePacket);
		AddHandler(35, SM_HEAL.CreatePacket);
		AddHandler(37, SM_CARDTOHANDS.CreatePacket);
		AddHandler(38, SM_PREPARESS.CreatePacket);
		AddHandler(39, SM_HEROSKILL.CreatePacket);
		AddHandler(40, SM_TRAPEND.CreatePacket);
		AddHandler(42, SM_GRAVEOUT.CreatePacket);
		AddHandler(43, SM_REMOVETOKEN.CreatePacket);
		AddHandler(44, SM_EFFECTSTART.CreatePacket);
		AddHandler(45, SM_EFFECTEND.CreatePacket);
		AddHandler(47, SM_SKILLSTATE.CreatePacket);
		AddHandler(49, SM_NOMATCH.CreatePacket);
		AddHandler(50, SM_DECKTOGRAVE.CreatePacket);
		AddHandler(51, SM_NEWEXTRACARD.CreatePacket);
		AddHandler(SM_CANCELBATTLE.opCode, SM_CANCELBATTLE.CreatePacket);
		AddHandler(55, SM_CASTCONFIRM.CreatePacket);
		AddHandler(57, SM_ENTER.CreatePacket);
		AddHandler(58, SM_REMATCH.CreatePacket);
		AddHandler(59, SM_PVPINFO.CreatePacket);
		AddHandler(60, SM_GLOBECHANT.CreatePacket);
		AddHandler(1033, SS_CHALLENGEEXIT.CreatePacket);
		AddHandler(1025, SS_UPDATEFRIENDSTATUS.CreatePacket);
		AddHandler(1057, SS_UPDATEEVENT.CreatePacket);
		AddHandler(1069, SS_UPDATESPECIALMISSION.CreatePacket);
		AddHandler(1072, SS_UPDATEQUEST.CreatePacket);
	}

	public override BaseServerPacket GetPacket(byte[] byte_buff, int offset, int length, ref int state)
	{
		// A length of 0 means everything after offset; e.g. a 120-byte buffer with offset 4
		// deserializes 116 bytes.
		if (length == 0)
		{
			length = byte_buff.Length - offset;
		}
		MemoryStream input = new MemoryStream(byte_buff, offset, length);
		message.Message packetMessage = ProtoBuf.Serializer.Deserialize<message.Message>(input);
		return GetPacket(packetMessage, ref state);
	}

	public BaseServerPacket GetPacket(message.Message packet, ref int state)
	{
		// An unknown command is logged and yields null with state -1 rather than an exception, so
		// callers check the state or the null result.
		if (!iPacketHandlers.ContainsKey(packet.cmd))
		{
			Debug.Log("Not find " + packet.cmd + "handler in MatchProtoPacketFactory");
			state = -1;
			return null;
		}
		BaseServerPacket.GetPacket getPacket = iPacketHandlers[packet.cmd];
		// A new reader per packet matters because ProtoPacketReader keeps read counters; the
		// packet constructor's order of reads decides which proto fields it receives.
		ProtoPacketReader reader = new ProtoPacketReader(packet);
		// A factory result that is not a BaseServerPacket becomes null here while state is still
		// set to 0.
		BaseServerPacket baseServerPacket = getPacket(reader) as BaseServerPacket;
		state = 0;
		return baseServerPacket;
	}
}
