/// <summary>
/// Handles a friend deletion by removing from friendsData the id on the other side of uid. That id
/// is then reported through OnDeleteFriendEnd, and failure codes go to OnNetError.
/// </summary>
public class SS_FRIENDDELET : BaseServerPacket
{
	public const int opCode = 1023;

	public const string opCommand = "deleteFriend";

	public int succ;

	public long uid;

	public long sid;

	public long tid;

	public SS_FRIENDDELET(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		uid = message.uid;
		tid = message.receiver;
		sid = message.sender;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_FRIENDDELET(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			// num falls back to uid when uid matches neither side or Remove finds nothing; with
			// uid 5, sid 5 and tid 9, a removed entry 9 gives num 9.
			long num = uid;
			if (uid == sid)
			{
				if (BaseGameEngine.GetController().playerData.friendsData.Remove(tid))
				{
					num = tid;
				}
			}
			else if (uid == tid && BaseGameEngine.GetController().playerData.friendsData.Remove(sid))
			{
				num = sid;
			}
			BaseGameEngine.GetController().OnDeleteFriendEnd(num);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
