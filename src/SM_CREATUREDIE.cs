/*
 * Moves a creature the server reports as dead into a graveyard. The card is found by match id and
 * moved out of the zone of the player encoded in its position. It is dropped from iCardMap only if
 * that move succeeded. In either case it is animated to the grave, its effect state is cleared and
 * a dead check is queued.
 */
using UnityEngine;

public class SM_CREATUREDIE : BaseServerPacket
{
	public int duelId;

	public int cardId;

	public int cardTemp;

	public const int opCode = 16;

	public const string opCommand = "creatureDie";

	public SM_CREATUREDIE(IPacketReader reader)
	{
		duelId = reader.ReadI();
		cardId = reader.ReadI();
		cardTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_CREATUREDIE(reader);
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		MatchCard matchCard = (baseMatchEngine as NetMatchPEngine).iCardMap[cardId];
		int index = (matchCard.cardPos & 0xF0000) >> 16;
		bool moved = baseMatchEngine.iPlayers[index].CardToPos(matchCard.cardPos, BaseMatchEngine.E_POS.E_POS_GRAVE, baseMatchEngine.iPlayers[matchCard.owner]);
		if (moved)
		{
			// After removal, later packets can no longer look this card up by cardId.
			baseMatchEngine.iCardMap.Remove(cardId);
			baseMatchEngine.iActionManager.AddCardToGrave(cardId, matchCard.owner, 0.3f, 6);
		}
		else
		{
			baseMatchEngine.iActionManager.AddCardToGrave(cardId, matchCard.owner, 0.3f, 6);
		}
		matchCard.ClearEffState(baseMatchEngine.iActionManager);
		// The dead check is queued with no delay and covers only this card.
		baseMatchEngine.iActionManager.AddCheckDead(new int[1] { cardId }, 0f);
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
