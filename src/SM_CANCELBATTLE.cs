/*
 * Moves the client out of the match UI and back to the PvP preparation UI. The constructor stores
 * the new session on the controller during parsing, before RunImpl runs. RunImpl closes the match,
 * result and loading UIs and reconnects. It then opens the preparation UI for the last match's
 * type along with the info and system bars, and shows a localized popup. A nonzero succ is only
 * logged after all of this, so the UI switch happens whatever the result.
 */
using UnityEngine;

public class SM_CANCELBATTLE : BaseServerPacket
{
	public const int opCode = 52;

	public const string opCommand = "cancelbattle";

	public long uId;

	public int succ;

	public int because;

	public SM_CANCELBATTLE(IPacketReader reader)
	{
		succ = reader.ReadSucc();
		because = reader.ReadI();
		BaseGameEngine.GetController().session = reader.ReadSession();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_CANCELBATTLE result = new SM_CANCELBATTLE(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_MATCH, true);
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_MATCHRESULT, true);
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_LOAD, false);
		BaseGameEngine.GetController().ReConnection();
		GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_MATCH, true);
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_LOAD, false);
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVPPREPARE, true, lastMatch.matchType, 0);
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_INFOBAR, false);
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_SYSBAR, false);
		BaseGameEngine.ShowPop(Localization.Get("S000042"), 1, Localization.Get("CANCEL"), null, null, null, 0f);
		if (succ != 0)
		{
			Debug.LogError("SM_CANCELBATTLE error " + succ);
		}
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
