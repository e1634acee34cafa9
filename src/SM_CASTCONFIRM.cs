/*
 * Handles the server's cast confirmation by removing stack flag 1 through the action manager.
 */
using UnityEngine;

public class SM_CASTCONFIRM : BaseServerPacket
{
	public int duel_id;

	public int card_index;

	public int card_id;

	public const int opCode = 55;

	public const string opCommand = "castConfirm";

	public SM_CASTCONFIRM(IPacketReader reader)
	{
		// Each read takes the next integer from the packet, so these reads must stay in the
		// server's order.
		duel_id = reader.ReadI();
		card_index = reader.ReadI();
		card_id = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_CASTCONFIRM(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		baseMatchEngine.iActionManager.RemoveStackFlag(1);
	}
}
