/*
 * Handles the reply to choosing a card back. The constructor takes succ and the card id from the
 * protobuf field p_int_1. RunImpl stores that id as the player's selected card back and shows a
 * localized confirmation popup on success, or hands succ to OnNetError. The ipAddress, port and
 * session fields are not assigned in this class.
 */
using UnityEngine;

public class SS_SELECTCARDBACK : BaseServerPacket
{
	public const int opCode = 1049;
	public const string opCommand = "selectCardBack";
	public int succ;
	public int cardId;
	public string ipAddress;
	public int port;
	public string session;

	public SS_SELECTCARDBACK(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		this.succ = msg.succ;
		this.cardId = msg.p_int_1;
		Debug.Log("succ=" + this.succ);
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_SELECTCARDBACK selectcardback = new SS_SELECTCARDBACK(reader);
		return selectcardback;
	}

	public override int GetOpCode()
	{
		return SS_SELECTCARDBACK.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
			// The selection is applied locally only after the server answers with succ 0.
			BaseGameEngine.GetController().playerData.selectedCardBack = this.cardId;
			BaseGameEngine.ShowPop(Localization.Get("Select Success!"), 1, Localization.Get("OK"), null, null, null, 0f);
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
