/*
 * Decodes the result of opening a card pack. On a zero status the constructor itself decrements
 * the pack count, builds the reward list and applies each reward through OnResourceChange, so
 * resources change during decoding. RunImpl then hands the list to OnOpenCardEnd, or passes a
 * nonzero status to OnNetError.
 */
using UnityEngine;
using System.Collections.Generic;

public class SS_OPENCARDS : BaseServerPacket
{
    public const int opCode = 1036;
    public const string opCommand = "openCards";

    public int succState;
    public int pkgId;
    public List<GameReward> rewards;

    public SS_OPENCARDS(IPacketReader reader)
    {
        message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
        succState = proto.succ;

        if (succState == 0)
        {
            pkgId = proto.p_int_1;
            // pkgId is one-based, so a pkgId of 3 decrements cardPackges[2]; a pkgId of 0, or one
            // past the array length, throws.
            BaseGameEngine.GetController().playerData.cardPackges[pkgId-1]--;

            rewards = new List<GameReward>();
            for (int i = 0; i < proto.reward.Count; ++i)
            {
                GameReward reward = new GameReward();
                reward.rewardType = proto.reward[i].reward_type;
                reward.rewardSubtype = proto.reward[i].reward_subtype;
                reward.rewardAmount = proto.reward[i].reward_amount;
                rewards.Add(reward);

                BaseGameEngine.GetController().OnResourceChange(reward);
            }

        }
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        return new SS_OPENCARDS(reader);
    }

    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine n_engine)
    {
        if (succState == 0)
        {
           BaseGameEngine.GetController().OnOpenCardEnd(succState, rewards);
        }
        else
        {
            BaseGameEngine.GetController().OnNetError(succState);
        }
    }

}
