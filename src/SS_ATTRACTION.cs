/// <summary>
/// Reads a protobuf message and, on success, keeps its first int as an id and tags the packet with
/// the PvP bar float-message type. RunImpl then shows the localized ATTRACTION01 text in the player
/// info bar with a duration argument of 5.
/// </summary>
public class SS_ATTRACTION : BaseServerPacket
{
	public const int opCode = 1066;

	public const string opCommand = "attractionEvent";

	public int succ;

	public int id;

	public int type;

	public SS_ATTRACTION(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		// On a non-zero succ, id and type keep their defaults, and RunImpl returns before showing
		// anything.
		if (succ == 0)
		{
			id = message.p_int_1;
			type = PlayerInfoBar.FLOATMESSAGE_PVP_BAR;
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_ATTRACTION(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ != 0)
		{
			return;
		}
		if (type == PlayerInfoBar.FLOATMESSAGE_PVP_BAR)
		{
			PlayerInfoBar.instance.ShowFloatMessage(id, type, Localization.Get("ATTRACTION01"), null, null, false, false, 5f);
		}
		else if (type == PlayerInfoBar.FLOATMESSAGE_PVP_LADDER)
		{
			PlayerInfoBar.instance.ShowFloatMessage(id, type, Localization.Get("ATTRACTION01"), null, null, false, false, 5f);
		}
	}
}
