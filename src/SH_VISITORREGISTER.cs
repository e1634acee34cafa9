/*
 * Handles a reply that reads its values straight from the protobuf message, so it needs a
 * ProtoPacketReader. Its constructor records login state 1 and rebuilds the static
 * AccountManager.ThirdPartyBindInfo array from guest_info. RunImpl stores the uid and game server
 * only when succ is 0 and passes the state to OnRegisted in every case.
 */
using UnityEngine;

public class SH_VISITORREGISTER : BaseServerPacket
{
	public const int opCode = 1060;

	public const string opCommand = "visitorRegister";

	public int regState;

	public long uId;

	public string hostName;

	public int port;

	public string session;

	public SH_VISITORREGISTER(IPacketReader reader)
	{
		BaseGameEngine.GetController().SetLoginState(1);
		message.Message proto = (reader as ProtoPacketReader).GetProto() as message.Message;
		regState = proto.succ;
		uId = proto.uid;
		hostName = proto.p_string_1;
		port = proto.p_int_1;
		session = proto.session;
		// Example: two guest_info entries produce a two-element array, each element copying
		// plat_id and plat_uname in order; none produces an empty array.
		if (proto.guest_info != null && proto.guest_info.Count > 0)
		{
			AccountManager.ThirdPartyBindInfo = new AccountManager.BindInfo[proto.guest_info.Count];
			for (int i = 0; i < proto.guest_info.Count; i++)
			{
				AccountManager.ThirdPartyBindInfo[i] = new AccountManager.BindInfo();
				AccountManager.ThirdPartyBindInfo[i].ThirdPartyID = proto.guest_info[i].plat_id;
				AccountManager.ThirdPartyBindInfo[i].ThirdPartyName = proto.guest_info[i].plat_uname;
			}
		}
		else
		{
			AccountManager.ThirdPartyBindInfo = new AccountManager.BindInfo[0];
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SH_VISITORREGISTER result = new SH_VISITORREGISTER(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		if (regState == 0)
		{
			BaseGameEngine.GetController().playerData.uId = uId;
			BaseGameEngine.GetController().SetGameServer(hostName, port, session);
		}
		else
		{
			Debug.LogError("SH_VISITOR_REGIST error " + regState);
		}
		BaseGameEngine.GetController().OnRegisted(regState);
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
