/*
 * Applies a card decomposition while parsing. It removes one copy of the target card, then credits
 * each reward in the message and keeps a copy of it in rewards. On success RunImpl reports the
 * target with a count of -1 through OnComposeEnd; otherwise it sends the code to OnNetError.
 */
using System.Collections.Generic;

public class SS_DECOMPOSE : BaseServerPacket
{
	public const int opCode = 1012;

	public const string opCommand = "decompose";

	public int succ;

	public int target;

	public List<GameReward> rewards;

	private List<int> iUsedCardIds;

	private List<int> iUsedCounts;

	public SS_DECOMPOSE(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		target = message.p_int_1;
		rewards = new List<GameReward>();
		GameReward gameReward = new GameReward();
		gameReward.rewardType = 3;
		gameReward.rewardSubtype = target;
		// A type-3 change with amount -1 takes one copy of the target card out of the player's
		// resources before the rewards are added.
		gameReward.rewardAmount = -1;
		BaseGameEngine.GetController().OnResourceChange(gameReward);
		List<message.protoItem>.Enumerator enumerator = message.reward.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				message.protoItem current = enumerator.Current;
				// A new GameReward is made for each entry, so every item in rewards is a separate
				// object.
				GameReward gameReward2 = new GameReward();
				gameReward2.rewardType = current.reward_type;
				gameReward2.rewardSubtype = current.reward_subtype;
				gameReward2.rewardAmount = current.reward_amount;
				rewards.Add(gameReward2);
				BaseGameEngine.GetController().OnResourceChange(gameReward2);
			}
		}
		finally
		{
			enumerator.Dispose();
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_DECOMPOSE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			// The count -1 marks a decomposition in the same callback that SS_COMPOSE calls with
			// 1.
			BaseGameEngine.GetController().OnComposeEnd(target, -1, iUsedCardIds, iUsedCounts);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
