/*
 * Reads only a succ code from the packet reader. RunImpl calls OnSkipGuildOk when it is 0 and
 * otherwise only logs a Unity warning, without calling OnNetError as the other replies here do.
 */
using UnityEngine;

public class SS_SKIPGUILD : BaseServerPacket
{
	public const int opCode = 1064;

	public const string opCommand = "skipGuild";

	public int succ;

	public SS_SKIPGUILD(IPacketReader reader)
	{
		this.succ = reader.ReadSucc();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_SKIPGUILD skipguild = new SS_SKIPGUILD(reader);
		return skipguild;
	}

	public override int GetOpCode()
	{
		return SS_SKIPGUILD.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
			BaseGameEngine.GetController().OnSkipGuildOk();
		}
		else
		{
			Debug.LogWarning("Skip Error");
		}
	}
}
