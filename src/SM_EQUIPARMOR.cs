/// <summary>
/// Moves a card into a player's equip position and queues its transfer animation, followed by a
/// guild check. The animation lasts 1.2 seconds, or 0.4 seconds when iCastType is 4 or 5, the same
/// shortening SM_CASTCARD applies.
/// </summary>
public class SM_EQUIPARMOR : BaseServerPacket
{
	public int duelId;

	public int castCard;

	public int cardIndex;

	public const int opCode = 30;

	public const string opCommand = "equipArmor";

	public SM_EQUIPARMOR(IPacketReader reader)
	{
		duelId = reader.ReadI();
		castCard = reader.ReadI();
		cardIndex = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_EQUIPARMOR(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		MatchCard matchCard = (baseMatchEngine as NetMatchPEngine).iCardMap[castCard];
		// The player comes from duelId rather than from the position bits, and no owner player is
		// passed.
		baseMatchEngine.iPlayers[duelId].CardToPos(matchCard.cardPos, BaseMatchEngine.E_POS.E_POS_EQUIP, null);
		float showTime = 1.2f;
		if (baseMatchEngine.iCastType == 4 || baseMatchEngine.iCastType == 5)
		{
			showTime = 0.4f;
		}
		baseMatchEngine.iActionManager.AddCardTransTo(castCard, duelId, 3, showTime);
		baseMatchEngine.iActionManager.AddCheckGuild(10);
	}
}
