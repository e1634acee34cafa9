/// <summary>
/// Updates event progress from a protobuf reply and decides how to announce it. The constructor
/// walks act_info, looks up each event by id, copies progress numbers into events with ids 1 to 16,
/// and collects the reply's rewards. eventResult, tMax and eventInfo end up describing the last
/// event looked up. RunImpl shows a reward dialog when rewards exist, otherwise a short progress
/// message, and routes a nonzero succ to OnNetError.
/// </summary>
public class SS_UPDATEEVENT : BaseServerPacket
{
	public const int opCode = 1057;

	public const string opCommand = "updateEvent";

	public int succ;

	public System.Collections.Generic.List<GameReward> rewards;

	public GameEvent eventResult;

	/// <summary>
	/// Holds the event's progressMax as it was before this reply overwrote it.
	/// </summary>
	private int tMax;

	/// <summary>
	/// Text for the reward dialog, taken from ShowCurrentInfo before the new numbers are applied.
	/// </summary>
	private string eventInfo = string.Empty;

	public SS_UPDATEEVENT(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		this.succ = msg.succ;
		if (this.succ == 0)
		{
			for (int i = 0; i < msg.act_info.Count; i++)
			{
				// eventResult is reassigned on each pass. If the last id is not found, the field
				// ends null and RunImpl shows nothing, even when an earlier id matched.
				this.eventResult = GameLoader.Instance().GetEvent(msg.act_info[i].act_id);
				if (this.eventResult != null)
				{
					// tMax and eventInfo are captured here, before the overwrite below changes the
					// event.
					this.tMax = this.eventResult.progressMax;
					this.eventInfo = this.eventResult.ShowCurrentInfo();
					if (this.eventResult.id >= 1 && this.eventResult.id <= 16)
					{
						// param_int is read by position: progressMax, progress, stepMax, step, and
						// an optional fifth param. With fewer than four entries the indexing
						// throws.
						int[] pNumber = msg.act_info[i].param_int.ToArray();
						this.eventResult.progressMax = pNumber[0];
						this.eventResult.progress = pNumber[1];
						this.eventResult.stepMax = pNumber[2];
						this.eventResult.step = pNumber[3];
						if (pNumber.Length >= 5)
						{
							this.eventResult.param = pNumber[4];
						}
						else
						{
							this.eventResult.param = -1;
						}
					}
					if (msg.reward != null && msg.reward.Count > 0)
					{
						// The list is rebuilt from the whole message for each found event, so with
						// several events it holds the reply's rewards once, not once per event.
						this.rewards = new System.Collections.Generic.List<GameReward>();
						for (int j = 0; j < msg.reward.Count; j++)
						{
							GameReward gameReward = new GameReward();
							gameReward.rewardType = msg.reward[j].reward_type;
							gameReward.rewardSubtype = msg.reward[j].reward_subtype;
							gameReward.rewardAmount = msg.reward[j].reward_amount;
							this.rewards.Add(gameReward);
						}
					}
					if (this.tMax > 0 && this.rewards != null && this.rewards.Count > 0)
					{
						// When rewards are present, the old maximum is shown as completed; tMax 10
						// appends "(10/10)" on a new line.
						this.eventInfo = this.eventInfo + "\n(" + this.tMax + "/" + this.tMax + ")";
					}
				}
			}
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_UPDATEEVENT updateevent = new SS_UPDATEEVENT(reader);
		return updateevent;
	}

	public override int GetOpCode()
	{
		return SS_UPDATEEVENT.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
			if (this.eventResult != null)
			{
				if (this.rewards != null && this.rewards.Count > 0)
				{
					BaseGameEngine.ShowReceivedItem(Localization.Get("S000035"), this.eventResult.name, this.eventInfo, this.rewards.ToArray(), false);
				}
				else
				{
					PlayerInfoBar.instance.ShowTempMessage(string.Concat(new object[]
					{
						this.eventResult.name,
						"(",
						this.eventResult.progress,
						"/",
						this.eventResult.progressMax,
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
