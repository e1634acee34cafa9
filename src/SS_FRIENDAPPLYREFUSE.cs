/// <summary>
/// Processes the refusal of a friend application, matching pending applications against the id in
/// the first long field. On success, matching entries are removed from the player's list and the
/// view is refreshed; a failure code goes to OnNetError.
/// </summary>
public class SS_FRIENDAPPLYREFUSE : BaseServerPacket
{
	public const int opCode = 1021;

	public const string opCommand = "refuseFriendApply";

	public int succ;

	public long uid;

	public long tid;

	public SS_FRIENDAPPLYREFUSE(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		// tid comes from p_ll_1 here, whereas SS_FRIENDAPPLY reads it from receiver.
		tid = message.p_ll_1;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_FRIENDAPPLYREFUSE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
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
