/*
 * Applies a card composition while the packet is parsed. It adds one copy of the composed card,
 * then subtracts each item that the card's compose format requires, recording card-type
 * requirements as pairs of id and negative count. RunImpl only reports the result, so these
 * resource changes take effect before succ is examined.
 */
using System.Collections.Generic;

public class SS_COMPOSE : BaseServerPacket
{
	public const int opCode = 1013;

	public const string opCommand = "compose";

	public int succ;

	public int format;

	public int cardId;

	private List<int> iUsedCardIds;

	private List<int> iUsedCounts;

	public SS_COMPOSE(IPacketReader reader)
	{
		succ = reader.ReadSucc();
		format = reader.ReadI();
		cardId = reader.ReadI();
		GameReward gameReward = new GameReward();
		gameReward.rewardType = 3;
		gameReward.rewardSubtype = cardId;
		gameReward.rewardAmount = 1;
		BaseGameEngine.GetController().OnResourceChange(gameReward);
		// The compose format is looked up by the composed card id and cast to GameComposeFormat.
		GameComposeFormat gameComposeFormat = (GameComposeFormat)GameLoader.Instance().GetComposeFormats()[cardId];
		// Iterating a copy of requestItem keeps the enumerator valid even if that list changes
		// during the OnResourceChange calls.
		List<GameReward>.Enumerator enumerator = new List<GameReward>(gameComposeFormat.requestItem).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				GameReward current = enumerator.Current;
				// One GameReward instance is reused for every change, with its fields overwritten
				// before each call.
				gameReward.rewardType = current.rewardType;
				gameReward.rewardSubtype = current.rewardSubtype;
				// A requirement of type 3, subtype 101, amount 2 is applied as -2 and recorded as
				// id 101 with count -2.
				gameReward.rewardAmount = -current.rewardAmount;
				BaseGameEngine.GetController().OnResourceChange(gameReward);
				if (gameReward.rewardType == 3)
				{
					// Both lists are created on the first card-type requirement, so they stay null
					// when the format needs no cards.
					if (iUsedCardIds == null)
					{
						iUsedCardIds = new List<int>();
						iUsedCounts = new List<int>();
					}
					iUsedCardIds.Add(gameReward.rewardSubtype);
					iUsedCounts.Add(gameReward.rewardAmount);
				}
			}
		}
		finally
		{
			enumerator.Dispose();
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_COMPOSE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			BaseGameEngine.GetController().OnComposeEnd(cardId, 1, iUsedCardIds, iUsedCounts);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
