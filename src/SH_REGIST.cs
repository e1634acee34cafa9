/*
 * Handles a reply whose constructor records login state 1 on the controller while parsing. It
 * reads succ, uid, one string, one int and the session in that order, which on a ProtoPacketReader
 * means p_string_1 and p_int_1.
 */
using UnityEngine;

public class SH_REGIST : BaseServerPacket
{
	public const int opCode = 1001;

	public const string opCommand = "register";

	public int regState;

	public long uId;

	public string hostName;

	public int port;

	public string session;

	public SH_REGIST(IPacketReader reader)
	{
		BaseGameEngine.GetController().SetLoginState(1);
		regState = reader.ReadSucc();
		uId = reader.ReadUId();
		hostName = reader.ReadT(0);
		port = reader.ReadI();
		session = reader.ReadSession();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SH_REGIST result = new SH_REGIST(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		// Only a succ of 0 stores the user id and game server; OnRegisted receives the raw state
		// either way.
		if (regState == 0)
		{
			BaseGameEngine.GetController().playerData.uId = uId;
			BaseGameEngine.GetController().SetGameServer(hostName, port, session);
		}
		else
		{
			Debug.LogError("SH_REGIST error " + regState);
		}
		BaseGameEngine.GetController().OnRegisted(regState);
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
