/*
 * Decodes a PvP reply by reading status, server address, port and session directly from the reader
 * in that order. RunImpl passes the address, port and session to OnPvpPreEnd on a zero status, and
 * otherwise reports the status through OnNetError.
 */
using UnityEngine;

public class SS_PVP : BaseServerPacket
{
	public const int opCode = 1006;
	public const string opCommand = "pvp";

	public int succ;
	public string ipAddress;
	public int port;
	public string session;

	public SS_PVP(IPacketReader reader)
	{
		this.succ = reader.ReadSucc();
		this.ipAddress = reader.ReadT(0);
		this.port = reader.ReadI();
		this.session = reader.ReadSession();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_PVP(reader);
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
