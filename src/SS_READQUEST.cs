/*
 * Loads daily quest progress. On a zero status each daily_mission_record entry updates the
 * loader's GameQuest for that mission_type, and the known types are collected into a new list that
 * replaces playerData.questData. RunImpl only reports a nonzero status.
 */
using UnityEngine;
using System.Collections.Generic;

public class SS_READQUEST : BaseServerPacket
{
        public const int opCode = 1071;
        public const string opCommand = "loadQuest";

        public int succ;

        public SS_READQUEST(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            this.succ = proto.succ;
            if (succ == 0)
            {
                GameQuest quest;
                List<int> list = new List<int>();
                for (int i = 0; i < proto.daily_mission_record.Count; ++i )
                {
                    quest = GameLoader.Instance().GetQuest(proto.daily_mission_record[i].mission_type);
                    // Records whose type the loader does not know are skipped and left out of
                    // questData.
                    if (quest != null)
                    {
                        quest.progress = proto.daily_mission_record[i].mission_record;
                        quest.progressMax = proto.daily_mission_record[i].mission_target;
                        quest.param = proto.daily_mission_record[i].mission_param;
                        list.Add(proto.daily_mission_record[i].mission_type);
                    }
                }
                // The list is replaced rather than appended to, so questData holds exactly this
                // reply's known types in reply order: records 3, 9 and 5, with 9 unknown, give [3,
                // 5].
                BaseGameEngine.GetController().playerData.questData = list;
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_READQUEST(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}
	
	public override void RunImpl(INetEngine engine)
	{
		if (succ == 0)
		{

		}
		else
		{
			BaseGameEngine.GetController().OnNetError(succ);
		}
	}
	
}
