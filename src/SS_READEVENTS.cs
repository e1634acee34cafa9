/*
 * Reads event progress from a protobuf reply in the constructor. On a zero status each act_info
 * entry updates the matching GameEvent from the loader and appends a GameEventData summary to
 * playerData.eventData. RunImpl only reports a nonzero status.
 */
using UnityEngine;

public class SS_READEVENTS : BaseServerPacket
{
        public const int opCode = 1058;
        public const string opCommand = "loadEvents";

        public int succ;

        public SS_READEVENTS(IPacketReader reader)
	{
            message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = proto.succ;
            if (succ == 0)
            {
                for (int i = 0; i < proto.act_info.Count; ++i)
                {
                    GameEvent e = GameLoader.Instance().GetEvent(proto.act_info[i].act_id);

                    // Unknown events, and events whose id falls outside 1 to 16, are skipped and
                    // produce no summary.
                    if (e == null || e.id<1 || e.id>16)
                    {
                        continue;
                    }
                    // Values are read by position: progress max, progress, step max, step, then an
                    // optional fifth value as param. For example, [10,4,3,1] sets param to -1, and
                    // fewer than four values throws.
                    int[] buffer = proto.act_info[i].param_int.ToArray();

                    e.progressMax = buffer[0];
                    e.progress = buffer[1];
                    e.stepMax = buffer[2];
                    e.step = buffer[3];
                    if (buffer.Length >= 5)
                    {
                        e.param = buffer[4];
                    }
                    else
                    {
                        e.param = -1;
                    }

                    GameEventData evenData = new GameEventData();
                    evenData.type = e.id;
                    evenData.progress = buffer[1];
                    evenData.step = buffer[3];
                    // eventData is appended to and never cleared here, so repeated loads add
                    // further entries.
                    BaseGameEngine.GetController().playerData.eventData.Add(evenData);
                }
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_READEVENTS(reader);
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
