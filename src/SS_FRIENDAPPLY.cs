/// <summary>
/// Processes the acceptance of a friend application. On success, pending applications whose uId
/// equals the receiver id are removed from the player's list and the application view is refreshed;
/// otherwise the code goes to OnNetError.
/// </summary>
public class SS_FRIENDAPPLY : BaseServerPacket
{
	public const int opCode = 1020;

	public const string opCommand = "acceptFriendApply";

	public int succ;

	public long uid;

	public long tid;

	public SS_FRIENDAPPLY(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		tid = message.receiver;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_FRIENDAPPLY(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			// The loop reads Count on every pass, so its bound shrinks as entries are removed.
			for (int i = 0; i < BaseGameEngine.GetController().playerData.friendsApplyData.Count; i++)
			{
				if (BaseGameEngine.GetController().playerData.friendsApplyData[i].uId == tid)
				{
					BaseGameEngine.GetController().playerData.friendsApplyData.RemoveAt(i);
				}
			}
			BaseGameEngine.GetController().OnUpdateFriendApply();
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
