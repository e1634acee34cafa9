/*
 * Closes the effect opened by the matching SM_EFFECTSTART. The source and skill it pushed are
 * popped, and the action manager ends the current stack, so each end must follow a start.
 */
using UnityEngine;

public class SM_EFFECTEND : BaseServerPacket
{
	public int duelId;

	public int sourceIndex;

	public int sourceCardId;

	public int skillID;

	public const int opCode = 45;

	public const string opCommand = "effectEnd";

	public SM_EFFECTEND(IPacketReader reader)
	{
		duelId = reader.ReadI();
		sourceIndex = reader.ReadI();
		sourceCardId = reader.ReadI();
		skillID = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_EFFECTEND(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		// Both stacks are popped together, which keeps them at the same depth for the peeks in
		// SM_EFFECTDAMAGE.
		baseMatchEngine.iEffSrc.Pop();
		baseMatchEngine.iEffSkill.Pop();
		baseMatchEngine.iActionManager.EndCurrentStack();
	}
}
