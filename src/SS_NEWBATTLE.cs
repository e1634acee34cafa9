/*
 * Decodes a reply by reading a status code, server address, port and session straight from the
 * reader. On a zero status RunImpl passes the address, port and session to the controller's
 * OnGuildEnd; otherwise the status goes to OnNetError.
 */
using UnityEngine;

public class SS_NEWBATTLE : BaseServerPacket
{
        public const int opCode = 1029;
        public const string opCommand = "guild";

        public int succ;
        public string ipAddress;
        public int port;
        public string session;

	public SS_NEWBATTLE(IPacketReader reader)
	{
            succ = reader.ReadSucc();
            ipAddress = reader.ReadT(0);
            port = reader.ReadI();
            session = reader.ReadSession();
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_NEWBATTLE(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}

        public override void RunImpl(INetEngine engine)
        {
            if (succ == 0)
            {
                BaseGameEngine.GetController().OnGuildEnd(ipAddress, port, session);
            }

            else
            {
                BaseGameEngine.GetController().OnNetError(succ);
            }
        }
	
}
