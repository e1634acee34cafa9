/// <summary>
/// Draws one or more cards for a player. The constructor reads a protobuf message rather than
/// sequential fields and builds one SMS_DRAWCARD per entry in objects. RunImpl lets the engine
/// create the MatchCards and queues one of three actions: the redraw start while iMatchState is 0,
/// a normal self draw, or an opponent draw. A guild check follows.
/// </summary>
public class SM_DRAWCARD : BaseServerPacket
{
	public int drawCount;

	public SMS_DRAWCARD[] drawCard;

	public int duelId;

	public int sourceIndex;

	public int sourceCardId;

	public const int opCode = 4;

	public const string opCommand = "drawCard";

	public SM_DRAWCARD(IPacketReader reader)
	{
		// The direct cast throws if the reader is not a ProtoPacketReader.
		message.Message proto = ((ProtoPacketReader)reader).GetProto() as message.Message;
		duelId = proto.p_int_1;
		drawCount = proto.objects.Count;
		drawCard = new SMS_DRAWCARD[drawCount];
		for (int i = 0; i < drawCount; i++)
		{
			drawCard[i] = new SMS_DRAWCARD(proto.objects[i]);
		}
		sourceIndex = proto.p_int_2;
		sourceCardId = proto.p_int_3;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_DRAWCARD(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		MatchCard[] array = new MatchCard[drawCount];
		baseMatchEngine.DrawCard(drawCount, ref array, drawCard, duelId);
		if (duelId == baseMatchEngine.iPlayerId)
		{
			// SM_DUELSTART sets this state to 0, so the local player's draws in that state go to
			// the redraw start with iRedrawCount.
			if (BaseMatchEngine.iMatchState == 0)
			{
				baseMatchEngine.iActionManager.AddRerdrawStart(duelId, array, baseMatchEngine.iRedrawCount, 0.3f);
			}
			else
			{
				baseMatchEngine.iActionManager.AddDrawSelfDeck(duelId, array, 0.3f);
			}
		}
		else
		{
			baseMatchEngine.iActionManager.AddDrawOtherDeck(duelId, array, 0.3f);
		}
		baseMatchEngine.iActionManager.AddCheckGuild(3);
	}
}
