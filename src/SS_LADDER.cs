/*
 * Decodes a ladder-match reply by reading a status code, a server address, a port and a session
 * from the reader in that order. On a zero status RunImpl logs the status and hands the address,
 * port and session to the controller's OnPvpPreEnd; any other status goes to OnNetError.
 */
using UnityEngine;

public class SS_LADDER : BaseServerPacket
{
        public const  int opCode = 1016;
        public const string opCommand = "ladder";

        public int succ;
        public string ipAddress;
        public int port;
        public string session;

	public SS_LADDER(IPacketReader reader)
	{
		this.succ = reader.ReadSucc();
		this.ipAddress = reader.ReadT(0);
		this.port = reader.ReadI();
		this.session = reader.ReadSession();
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_LADDER(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}

        public override void RunImpl(INetEngine engine)
        {
            if (succ == 0)
            {
                Debug.Log("LadderRunImpl=" + succ);
                BaseGameEngine.GetController().OnPvpPreEnd(ipAddress, port, session);
            }
            else
            {
                BaseGameEngine.GetController().OnNetError(succ);
            }
        }
	
}
