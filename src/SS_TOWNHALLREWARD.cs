/// <summary>
/// Claims a system prize. On succ 0 the constructor finds the mail in townhallSysPrize whose uId
/// matches p_int_1, applies each non-null entry of its packet through OnResourceChange, and removes
/// it from the list. RunImpl then notifies OnUpdateTownReward and, if that mail carried items,
/// shows them in the received-item dialog; a nonzero succ goes to OnNetError.
/// </summary>
public class SS_TOWNHALLREWARD : BaseServerPacket
{
	public const int opCode = 1047;

	public const string opCommand = "getSysPrize";

	public int succ;

	public int prizeId;

	public Mail mail;

	public SS_TOWNHALLREWARD(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		this.succ = msg.succ;
		if (this.succ == 0)
		{
			this.prizeId = msg.p_int_1;
			System.Collections.Generic.List<Mail> sysPriceList = BaseGameEngine.GetController().playerData.townhallSysPrize;
			for (int i = 0; i < sysPriceList.Count; i++)
			{
				// If no entry matches, mail stays null and nothing is applied. RunImpl still
				// reports the prize id but shows no dialog.
				if ((int)sysPriceList[i].uId == this.prizeId)
				{
					this.mail = sysPriceList[i];
					for (int j = 0; j < sysPriceList[i].packet.Length; j++)
					{
						if (sysPriceList[i].packet[j] != null)
						{
							BaseGameEngine.GetController().OnResourceChange(sysPriceList[i].packet[j]);
						}
					}
					// The break right after the removal ends the scan, so only the first matching
					// mail is claimed and the shifted indices are never visited.
					sysPriceList.RemoveAt(i);
					break;
				}
			}
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_TOWNHALLREWARD townhallreward = new SS_TOWNHALLREWARD(reader);
		return townhallreward;
	}

	public override int GetOpCode()
	{
		return SS_TOWNHALLREWARD.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
			BaseGameEngine.GetController().OnUpdateTownReward(this.prizeId);
			if (this.mail != null && this.mail.packet != null && this.mail.packet.Length > 0)
			{
				BaseGameEngine.ShowReceivedItem(Localization.Get("S000009"), TownHallMessageUI.GetMailTitle(this.mail), string.Empty, this.mail.packet, true);
			}
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
