/// <summary>
/// Parses a deck-list reply from a protobuf message and replaces the player's deck list with one
/// GameDeck per received deck. The replacement happens in the constructor, so it runs even when
/// succ is nonzero. RunImpl later only passes a nonzero succ to OnNetError.
/// </summary>
public class SS_READUSERDECKS : BaseServerPacket
{
	public const int opCode = 1005;
	public const string opCommand = "loadDecks";
	public int succ;

	public SS_READUSERDECKS(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		succ = msg.succ;
		System.Collections.Generic.List<message.protoDeck> pd = msg.decks;
		// A new list replaces the previous one before the loop, so an empty decks list leaves the
		// player with zero decks.
		BaseGameEngine.GetController().playerData.decks = new System.Collections.Generic.List<GameDeck>();
		for (int i = 0; i < pd.Count; i++)
		{
			GameDeck gd = new GameDeck();
			gd.id = pd[i].deck_id;
			gd.name = pd[i].deck_name;
			gd.hero = pd[i].hero_id;
			gd.cards = pd[i].deck_cards;
			gd.validState = pd[i].available;
			// Order matters here. An empty deck forces validState 1, then a hero id of 0 overrides
			// it with 2, so a deck that is both empty and heroless ends at 2.
			if (pd[i].empty == 1)
			{
				gd.validState = 1;
			}
			if (gd.hero == 0)
			{
				gd.validState = 2;
			}
			BaseGameEngine.GetController().playerData.decks.Add(gd);
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_READUSERDECKS readuserdeck = new SS_READUSERDECKS(reader);
		return readuserdeck;
	}

	public override int GetOpCode()
	{
		return SS_READUSERDECKS.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ != 0)
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
