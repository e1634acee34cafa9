/*
 * Loads the player's interrupted-battle record from a protobuf reply. The constructor writes the
 * break flag into playerData and replaces controller.lastMatch with a new GameLastMatch holding
 * type, id and deck, and it does this whatever the status. RunImpl only reports a nonzero status
 * through OnNetError.
 */
using UnityEngine;

public class SS_READBREAKMATCH : BaseServerPacket
{
        public const int opCode = 1054;
        public const string opCommand = "loadInterruptBattle";

        public int succ;
        public int breakState;


        public SS_READBREAKMATCH(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = proto.succ;
            BaseGameEngine.GetController().playerData.breakMatch = proto.p_int_1;
            // A fresh object is created each time, so no field of an earlier lastMatch survives.
            BaseGameEngine.GetController().lastMatch = new GameLastMatch();
            BaseGameEngine.GetController().lastMatch.matchType = proto.p_int_2;
            BaseGameEngine.GetController().lastMatch.matchId = proto.p_int_3;
            BaseGameEngine.GetController().lastMatch.matchDeck = proto.p_int_4;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_READBREAKMATCH(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

        public override void RunImpl(INetEngine engine)
        {
            if (succ == 0)
            {

            }
            else
            {
                BaseGameEngine.GetController().OnNetError(succ);
            }
        }

}
