/*
 * Parses semicolon-separated UTF-8 text packets into the same packet objects that the protobuf
 * path builds. The constructor registers opcode-to-factory handlers in the inherited table and,
 * separately, a command-name-to-opcode table. GetPacket decodes the bytes and takes the first
 * field as the command name. It maps that name to an opcode and the opcode to a factory, then
 * gives the factory a StringPacketReader over the split fields. The two tables must stay in step,
 * because the handler lookup indexes the dictionary directly and throws for an opcode with no
 * handler.
 */
using System.Collections.Generic;
using System.Text;

public class MatchStringPacketsFactory : BasePacketFactroy
{
	/// <summary>
	/// Maps the command name at the start of a text packet to its opcode; keyed by name, so each
	/// name can be registered once.
	/// </summary>
	protected Dictionary<string, int> iPacketCommands;

	public MatchStringPacketsFactory()
	{
		// Created before the name registrations below, which write into it.
		iPacketCommands = new Dictionary<string, int>();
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
		AddHandler(40, SM_TRAPEND.CreatePacket);
		AddHandler(43, SM_REMOVETOKEN.CreatePacket);
		// Names reuse the opcodes registered above; e.g. "mana" becomes 11, which selects
		// SM_MANA.CreatePacket. "cardEnd", "sorceryStart", "removeArmor" and "enchantDie" all
		// reach SM_TRAPEND through 24, 28, 29 and 40.
		AddHandler(2002, "coreLogin");
		AddHandler(1, "enter");
		AddHandler(2, "duelStart");
		AddHandler(3, "phase");
		AddHandler(4, "drawCard");
		AddHandler(5, "redraw");
		AddHandler(6, "turnStart");
		AddHandler(7, "makeOver");
		AddHandler(8, "cast");
		AddHandler(9, "castCreature");
		AddHandler(10, "creatureStatus");
		AddHandler(11, "mana");
		AddHandler(SM_BATTLEDAMAGE.opCode, "battleDamage");
		AddHandler(SM_BATTLESTART.opCode, "battleStart");
		AddHandler(15, "reset");
		AddHandler(16, "creatureDie");
		AddHandler(17, "deckEP");
		AddHandler(18, "gameEnd");
		AddHandler(19, "effectDamage");
		AddHandler(21, "castTrap");
		AddHandler(22, "trapStart");
		AddHandler(23, "counter");
		AddHandler(24, "cardEnd");
		AddHandler(25, "castEnchant");
		AddHandler(SM_ADDTOKEN.opCode, "addToken");
		AddHandler(28, "sorceryStart");
		AddHandler(29, "removeArmor");
		AddHandler(30, "equipArmor");
		AddHandler(32, "discard");
		AddHandler(SM_ACT.opCode, "act");
		AddHandler(34, "deck2hand");
		AddHandler(35, "heal");
		AddHandler(37, "creature2hand");
		AddHandler(40, "enchantDie");
		AddHandler(43, "removeToken");
	}

	/// <summary>
	/// Stores the reverse mapping from name to opcode. Dictionary.Add throws ArgumentException for
	/// a name added twice, so a duplicate stops the constructor.
	/// </summary>
	private void AddHandler(int opCode, string opCommand)
	{
		iPacketCommands.Add(opCommand, opCode);
	}

	public override BaseServerPacket GetPacket(byte[] byte_buff, int offset, int length, ref int state)
	{
		// Zero length means the rest of the buffer after offset.
		if (length == 0)
		{
			length = byte_buff.Length - offset;
		}
		string @string = Encoding.UTF8.GetString(byte_buff, offset, length);
		// Example: "mana;3;5" splits into "mana", "3", "5"; text with no semicolon gives a
		// one-element array, so array[0] is always present.
		string[] array = @string.Split(';');
		// An unknown command name, including an empty string, returns null with state -1.
		if (!iPacketCommands.ContainsKey(array[0]))
		{
			state = -1;
			return null;
		}
		BaseServerPacket.GetPacket getPacket = iPacketHandlers[iPacketCommands[array[0]]];
		// The reader gets the whole split array; the packet constructor's reads then consume the
		// fields in order.
		StringPacketReader reader = new StringPacketReader(array, 1, 0);
		BaseServerPacket baseServerPacket = getPacket(reader) as BaseServerPacket;
		state = 0;
		return baseServerPacket;
	}
}
