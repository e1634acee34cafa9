/*
 * Decodes another player's relationship status. The target user id is read on every reply, while
 * the two state values are filled only on a zero status and otherwise stay 0. RunImpl forwards the
 * id and both states to OnRecivedPlayerStauts on success, or passes the status to OnNetError.
 */
using UnityEngine;

public class SS_PLAYER2PLAYER : BaseServerPacket
{
        public const int opCode = 1042;
        public const string opCommand = "loadFriendApply";

        public int succ;
        public long tUId;
        public int rState;
        public int pState;

        public SS_PLAYER2PLAYER(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = proto.succ;
            // tUId is set even on failure, so it names the target whichever way the request went.
            tUId = proto.p_ll_1;

            if (succ == 0)
            {
                rState = proto.p_int_2;
                pState = proto.p_int_3;
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_PLAYER2PLAYER(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}

        public override void RunImpl(INetEngine engine)
        {
            if (succ == 0)
            {
                BaseGameEngine.GetController().OnRecivedPlayerStauts(tUId, rState, pState);
                if (rState == 1)
                {
                }
                else if (rState == 2)
                {
                }
                else
                {
                }
            }
            else
            {
                BaseGameEngine.GetController().OnNetError(succ);
            }
        }
	
}
