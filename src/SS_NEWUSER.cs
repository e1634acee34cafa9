/*
 * Handles the reply to a new-user request. A zero status calls OnUserInfoOk; any other status
 * resets the first player step entry, reports the status through OnNetError and then calls
 * OnUserInfoError.
 */
using UnityEngine;

public class SS_NEWUSER : BaseServerPacket
{
	public const int opCode = 1048;
	public const string opCommand = "newuser";
	public int succ;

	public SS_NEWUSER(IPacketReader reader)
		{
		this.succ = reader.ReadSucc();
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_NEWUSER(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}
	
	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnUserInfoOk();
		}
		else
		{
			//failed, reset player step;
			if(BaseGameEngine.GetController().playerData!=null
			   &&	BaseGameEngine.GetController().playerData.playerStep!=null)
			{
					// playerData and playerStep are both checked first, so the reset is skipped
					// when either is null.
					BaseGameEngine.GetController().playerData.playerStep[0] = 0;
			}
			BaseGameEngine.GetController().OnNetError(succ);		
			BaseGameEngine.GetController().OnUserInfoError();
		}
	}
	
}
