/*
 * Reads a purchase result from a protobuf message: the merchandise id, new money and gold totals,
 * and a reward list copied into GameReward objects. On success RunImpl overwrites the player's
 * gold and money with those totals and reports the merchandise with its rewards; on failure it
 * reports the code to OnNetError.
 */
using System.Collections.Generic;

public class SS_BUY : BaseServerPacket
{
	public const int opCode = 1035;

	public const string opCommand = "buy";

	public int succState;

	public int merchandiseId;

	public int money;

	public int gold;

	public List<GameReward> item;

	public SS_BUY(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		if (message != null)
		{
			succState = message.succ;
			merchandiseId = message.p_int_1;
			money = message.p_int_2;
			gold = message.p_int_3;
			// item is created even when the reward list is null or empty, which then yields an
			// empty array in RunImpl.
			item = new List<GameReward>();
			if (message.reward != null && message.reward.Count > 0)
			{
				for (int i = 0; i < message.reward.Count; i++)
				{
					GameReward gameReward = new GameReward();
					gameReward.rewardType = message.reward[i].reward_type;
					gameReward.rewardSubtype = message.reward[i].reward_subtype;
					gameReward.rewardAmount = message.reward[i].reward_amount;
					item.Add(gameReward);
				}
			}
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_BUY(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		if (succState == 0)
		{
			// Gold and money are replaced with the server's totals, not incremented.
			BaseGameEngine.GetController().playerData.gold = gold;
			BaseGameEngine.GetController().playerData.money = money;
			BaseGameEngine.GetController().OnBuySucessed(merchandiseId, item.ToArray());
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succState);
		}
	}
}
