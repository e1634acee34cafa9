/*
 * Handles the reply to entering the server. A state of 0 tells the game controller that entry
 * succeeded, and any other value is only logged as an error.
 */
using UnityEngine;

public class SM_ENTER : BaseServerPacket
{
	public int enterState;

	public long uId;

	public const int opCode = 1;

	public const string opCommand = "enter";

	public SM_ENTER(IPacketReader reader)
	{
		enterState = reader.ReadSucc();
		uId = reader.ReadUId();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_ENTER(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		if (enterState == 0)
		{
			BaseGameEngine.GetController().OnEnterSucced();
		}
		else
		{
			Debug.LogError("SM_ENTER error " + enterState);
		}
	}
}
