/// <summary>
/// Copies daily mission progress from a protobuf reply onto quests looked up by mission_type, then
/// shows a temporary progress message for the last one. When succ is not 0, RunImpl reports the
/// code through OnNetError instead.
/// </summary>
public class SS_UPDATEQUEST : BaseServerPacket
{
	public const int opCode = 1072;

	public const string opCommand = "updateQuest";

	public int succ;

	public System.Collections.Generic.List<GameReward> rewards;

	/// <summary>
	/// Ends as the lookup result for the last record in the reply. That result may be null even if
	/// earlier records matched, and then nothing is shown.
	/// </summary>
	public GameQuest questResult;

	public SS_UPDATEQUEST(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		this.succ = msg.succ;
		if (this.succ == 0)
		{
			for (int i = 0; i < msg.daily_mission_record.Count; i++)
			{
				this.questResult = GameLoader.Instance().GetQuest(msg.daily_mission_record[i].mission_type);
				if (this.questResult != null)
				{
					this.questResult.progress = msg.daily_mission_record[i].mission_record;
					this.questResult.progressMax = msg.daily_mission_record[i].mission_target;
				}
			}
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_UPDATEQUEST updatequest = new SS_UPDATEQUEST(reader);
		return updatequest;
	}

	public override int GetOpCode()
	{
		return SS_UPDATEQUEST.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
			if (this.questResult != null)
			{
				// Both branches build the same text: the DAILYQUEST label, the quest name and
				// progress over maximum, such as "name(3/5)".
				if (this.questResult.IsFinished && this.questResult.reward.Length > 0)
				{
					PlayerInfoBar.instance.ShowTempMessage(string.Concat(new object[]
					{
						Localization.Get("DAILYQUEST"),
						":",
						this.questResult.name,
						"(",
						this.questResult.progress,
						"/",
						this.questResult.progressMax,
						")"
					}), null, null, 2f);
				}
				else
				{
					PlayerInfoBar.instance.ShowTempMessage(string.Concat(new object[]
					{
						Localization.Get("DAILYQUEST"),
						":",
						this.questResult.name,
						"(",
						this.questResult.progress,
						"/",
						this.questResult.progressMax,
						")"
					}), null, null, 2f);
				}
			}
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
