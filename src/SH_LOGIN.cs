/*
 * Handles a reply whose constructor records login state 1 on the controller while parsing. The
 * constructor reads succ, uid, one string, one int and the session, which on a ProtoPacketReader
 * means p_string_1 and p_int_1.
 */
using UnityEngine;

public class SH_LOGIN : BaseServerPacket
{
	public const int opCode = 1002;

	public const string opCommand = "login";

	public int regState;

	public long uId;

	public string hostName;

	public int port;

	public string session;

	public SH_LOGIN(IPacketReader reader)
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
		SH_LOGIN result = new SH_LOGIN(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		// Only a succ of 0 stores the user id and game server; the controller is told the raw
		// state either way.
		if (regState == 0)
		{
			BaseGameEngine.GetController().playerData.uId = uId;
			BaseGameEngine.GetController().SetGameServer(hostName, port, session);
		}
		else
		{
			Debug.LogError("SH_LOGIN error " + regState);
		}
		BaseGameEngine.GetController().OnLogined(regState);
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
