/*
 * Handles a reply that reads its values straight from the protobuf message rather than through
 * sequential reads, so it needs a ProtoPacketReader. Beside the uid, host, port and session
 * fields, its constructor rebuilds the static AccountManager.ThirdPartyBindInfo array from
 * guest_info. RunImpl stores the uid and game server only when succ is 0 and reports the state to
 * OnLogined either way.
 */
using UnityEngine;

public class SH_VISITORLOGIN : BaseServerPacket
{
	public const int opCode = 1061;

	public const string opCommand = "visitorLogin";

	public int regState;

	public long uId;

	public string hostName;

	public int port;

	public string session;

	public SH_VISITORLOGIN(IPacketReader reader)
	{
		BaseGameEngine.GetController().SetLoginState(1);
		message.Message proto = (reader as ProtoPacketReader).GetProto() as message.Message;
		regState = proto.succ;
		uId = proto.uid;
		hostName = proto.p_string_1;
		port = proto.p_int_1;
		session = proto.session;
		// With no guest entries the array is set to empty, so later readers see an empty array
		// instead of entries left from an earlier reply.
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
		SH_VISITORLOGIN result = new SH_VISITORLOGIN(reader);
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
			Debug.LogError("SH_VISITOR_LOGIN error " + regState);
		}
		BaseGameEngine.GetController().OnLogined(regState);
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
