/*
 * Parses a reply carrying a result code, a host, a port and a session, and logs the first three to
 * the Unity console. On success, host, port and session go to OnPvpPreEnd; any other code goes to
 * OnNetError.
 */
using UnityEngine;

public class SS_BARFIGHT : BaseServerPacket
{
	public const int opCode = 1017;

	public const string opCommand = "barFight";

	public int succ;

	public string ipAddress;

	public int port;

	public string session;

	public SS_BARFIGHT(IPacketReader reader)
	{
		succ = reader.ReadSucc();
		// The reads must stay in this order: result, host text, port, then session.
		ipAddress = reader.ReadT(0);
		port = reader.ReadI();
		session = reader.ReadSession();
		Debug.Log("barFightsucc=" + succ);
		Debug.Log("barFightipAddress=" + ipAddress);
		Debug.Log("barFightport=" + port);
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_BARFIGHT(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnPvpPreEnd(ipAddress, port, session);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
