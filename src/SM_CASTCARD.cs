/*
 * Applies the server's answer to a card cast. When castState is 0, an opponent's card is passed to
 * the UI, an animation type and display time are picked from the card's base types and the
 * engine's iCastType, and the card is queued to be shown. Otherwise, the code reacts only if the
 * packet belongs to the local player: it calls OnCastError with the last cast source and shows a
 * localized error. In both cases the engine's cast state and timer are reset first.
 */
using UnityEngine;

public class SM_CASTCARD : BaseServerPacket
{
	public long uId;

	public int castState;

	public int duelId;

	public int castCard;

	public int castTemp;

	public const int opCode = 8;

	public const string opCommand = "cast";

	public SM_CASTCARD(IPacketReader reader)
	{
		uId = reader.ReadUId();
		castState = reader.ReadSucc();
		duelId = reader.ReadI();
		castCard = reader.ReadI();
		castTemp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_CASTCARD(reader);
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		// These are set before the result is checked, so a failed cast resets them too.
		baseMatchEngine.iCastState = 2;
		baseMatchEngine.iTimer = 1f;
		if (castState == 0)
		{
			MatchCard matchCard = baseMatchEngine.iCardMap[castCard];
			if (duelId != baseMatchEngine.iPlayerId)
			{
				// An opponent's card is initialised from the template in this packet before the UI
				// gets it.
				matchCard.TestInit(castCard, castTemp, duelId);
				// For an opponent's card with baseType 2 and baseType1 1, nothing is passed to the
				// UI or queued to be shown.
				if (matchCard.cBase.baseType == 2 && matchCard.cBase.baseType1 == 1)
				{
					return;
				}
				baseMatchEngine.iUIMatch.SetCardData(duelId, matchCard);
			}
			if (baseMatchEngine.iCastType == 0)
			{
				baseMatchEngine.iEffActType = 1;
			}
			// Defaults are typeId 8 and 1 second. baseType 0 gives 2, baseType 1 gives 9, and
			// baseType 2 with baseType1 0 or 1 gives 10. An iCastType of 4 or 5 shortens the time
			// to 0.4 seconds.
			int typeId = 8;
			float showTime = 1f;
			if (matchCard.cBase.baseType == 0)
			{
				typeId = 2;
			}
			else if (matchCard.cBase.baseType == 1)
			{
				typeId = 9;
			}
			else if (matchCard.cBase.baseType == 2)
			{
				if (matchCard.cBase.baseType1 == 0 || matchCard.cBase.baseType1 == 1)
				{
					typeId = 10;
				}
				if (matchCard.cBase.baseType1 == 2 && duelId != baseMatchEngine.iPlayerId)
				{
					showTime = 2f;
				}
			}
			if (baseMatchEngine.iCastType == 4 || baseMatchEngine.iCastType == 5)
			{
				showTime = 0.4f;
			}
			if (baseMatchEngine.iCastType == 5)
			{
				baseMatchEngine.iActionManager.AddCardToShown(castCard, typeId, showTime);
			}
			else
			{
				baseMatchEngine.iActionManager.AddCardToShown(castCard, typeId, showTime);
			}
		}
		else if (uId == baseMatchEngine.iPlayers[baseMatchEngine.iPlayerId].uId)
		{
			baseMatchEngine.iUIMatch.OnCastError(baseMatchEngine.iLastCastSrc);
			// The error text key is EB plus castState padded to four digits, so castState 12 looks
			// up EB0012.
			baseMatchEngine.iUIMatch.ShowSayDialog(baseMatchEngine.iPlayerId, Localization.Get($"EB{castState:D4}"), 2f);
		}
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
