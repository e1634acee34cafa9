/*
 * Credits each reward in a package-download reply to the player's resources during parsing, before
 * succ is checked. On success RunImpl then calls OnComposeEnd with target, a count of -1 and no
 * card lists; otherwise it reports the code to OnNetError.
 */
using System.Collections.Generic;

public class SS_DOWNLOADPACKAGE : BaseServerPacket
{
	public const int opCode = 1059;

	public const string opCommand = "downloadPackage";

	public int succ;

	public int target;

	public SS_DOWNLOADPACKAGE(IPacketReader reader)
	{
		message.Message message = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = message.succ;
		List<message.protoItem>.Enumerator enumerator = message.reward.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				message.protoItem current = enumerator.Current;
				// Rewards are applied one by one and not kept on the packet, unlike SS_DECOMPOSE.
				GameReward gameReward = new GameReward();
				gameReward.rewardType = current.reward_type;
				gameReward.rewardSubtype = current.reward_subtype;
				gameReward.rewardAmount = current.reward_amount;
				BaseGameEngine.GetController().OnResourceChange(gameReward);
			}
		}
		finally
		{
			enumerator.Dispose();
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_DOWNLOADPACKAGE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{
			// This reuses the decomposition callback and passes null for both card lists.
			BaseGameEngine.GetController().OnComposeEnd(target, -1, null, null);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
}
