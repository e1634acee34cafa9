/*
 * Loads info-centre content from a protobuf reply into playerData during decoding. On a zero
 * status it puts system info, notices and prize mails at the front of their lists and queues each
 * notice body as a broadcast. When sys_broadcast is non-empty it replaces the whole broadcast list
 * and keeps the names in tContent. RunImpl then passes tContent to BaseGameEngine.Broadcast if it
 * has entries, or reports a nonzero status.
 */
using UnityEngine;

public class SS_READTOWNHALL : BaseServerPacket
{
    public const int opCode = 1046;
    public const string opCommand = "loadInfoCentre";

    public int succ;

    /// <summary>
    /// Set only when sys_broadcast has entries and null otherwise, which RunImpl checks before
    /// broadcasting.
    /// </summary>
    private string[] tContent;

    public SS_READTOWNHALL(IPacketReader reader)
    {
        message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
        succ = proto.succ;
        if (succ == 0)
        {
            for (int i = 0; i < proto.sys_info.Count; ++i)
            {
                Mail mail = new Mail();
                mail.uId = proto.sys_info[i].uid;
                mail.date = proto.sys_info[i].time_stamp;
                // Insert(0, ...) puts each new item first, so entries end up in reverse reply
                // order: info A then B leaves B ahead of A.
                BaseGameEngine.GetController().playerData.townhallSysInfo.Insert(0, mail);
            }

            for (int i = 0; i < proto.sys_notice.Count; ++i)
            {
                Mail mail = new Mail();
                mail.title = proto.sys_notice[i].title;
                mail.content = proto.sys_notice[i].body;

                Broadcast broadcast = new Broadcast();
                broadcast.body = proto.sys_notice[i].body;
                broadcast.loop = proto.sys_notice[i].loop;
                BaseGameEngine.GetController().playerData.townhallSysNotice.Insert(0, mail);
                // Notice bodies join the broadcast list too, but a non-empty sys_broadcast below
                // clears them out again.
                BaseGameEngine.GetController().playerData.townhallSysBroadcast.Add(broadcast);
            }
            for (int i = 0; i < proto.sys_prize.Count; ++i)
            {
                Mail mail = new Mail();
                mail.uId = proto.sys_prize[i].id;
                mail.type = proto.sys_prize[i].type;
                mail.subType = proto.sys_prize[i].subtype;
                mail.title = proto.sys_prize[i].title;
                mail.content = proto.sys_prize[i].body;
                mail.param1 = proto.sys_prize[i].param_1;
                mail.param2 = proto.sys_prize[i].param_2;
                // packet holds one GameReward per item, in item order.
                mail.packet = new GameReward[proto.sys_prize[i].items.Count];
                for (int j = 0; j < proto.sys_prize[i].items.Count; ++j)
                {
                    GameReward reward = new GameReward();
                    reward.rewardType = proto.sys_prize[i].items[j].reward_type;
                    reward.rewardSubtype = proto.sys_prize[i].items[j].reward_subtype;
                    reward.rewardAmount = proto.sys_prize[i].items[j].reward_amount;
                    mail.packet[j] = reward;
                }
                // A prize mail whose id the player already holds is dropped, so a reload does not
                // duplicate prizes.
                if (BaseGameEngine.GetController().playerData.IsHavePrizeMail(mail.uId) == false)
                {
                    BaseGameEngine.GetController().playerData.townhallSysPrize.Insert(0, mail);
                }
            }

            if (proto.sys_broadcast.Count >0)
            {
                // Clearing happens after the notice loop, so once sys_broadcast has entries the
                // broadcast list holds only those entries.
                BaseGameEngine.GetController().playerData.townhallSysBroadcast.Clear();
                tContent = new string[proto.sys_broadcast.Count];
                for (int i = 0; i < proto.sys_broadcast.Count; ++i)
                {
                    Broadcast broadcast = new Broadcast();
                    tContent[i] = proto.sys_broadcast[i].name;
                    broadcast.body = proto.sys_broadcast[i].name;
                    broadcast.loop = proto.sys_broadcast[i].loop;
                    BaseGameEngine.GetController().playerData.townhallSysBroadcast.Add(broadcast);

                }
                
            }

        }
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        return new SS_READTOWNHALL(reader);
    }

    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine engine)
    {
        if (succ == 0)
        {
            if (tContent != null && tContent.Length > 0)
            {
                BaseGameEngine.Broadcast(tContent);
                
            }
        }
        else
        {
            BaseGameEngine.GetController().OnNetError(succ);
        }
    }

}
