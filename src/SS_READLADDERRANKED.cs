/*
 * Reads the player's ladder ranking from a protobuf reply. On a zero status the constructor stores
 * the ranking in playerData.ladderRanked, and RunImpl only reports a nonzero status through
 * OnNetError.
 */
using UnityEngine;

public class SS_READLADDERRANKED : BaseServerPacket
{
    public const int opCode = 1015;
    public const string opCommand = "loadLadderRanking";

    public int succ;

    public SS_READLADDERRANKED(IPacketReader reader)
    {
        message.Message protoMsg = ((ProtoPacketReader)reader).GetProto() as message.Message;
        this.succ = protoMsg.succ;
        if (succ == 0)
        {
            GamePlayer playerData = BaseGameEngine.GetController().playerData;
            // Only the third integer field is used; the rest of the message is ignored.
            playerData.ladderRanked = protoMsg.p_int_3;
        }
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        return new SS_READLADDERRANKED(reader);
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
