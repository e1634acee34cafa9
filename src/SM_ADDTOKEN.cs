/// <summary>
/// Adds tokens to a player or a card. Parsing reads five ints then four longs, which on a
/// ProtoPacketReader are p_int_1 to p_int_5 and p_ll_1 to p_ll_4. Running it picks the target from
/// tgtId and passes the value at iEffSkill.Peek() along, or 0 when that collection is empty. The
/// player path passes srcId and the card path passes srcTemp.
/// </summary>
public class SM_ADDTOKEN : BaseServerPacket
{
	public const int opCode = 26;

	public const string opCommand = "addToken";

	public int duelId;

	public int srcId;

	public int srcTemp;

	public int tgtId;

	public int tgtTemp;

	public int tokenId;

	public int tokenCount;

	public int tokenValue;

	public int matchId;

	public SM_ADDTOKEN(IPacketReader reader)
	{
		duelId = reader.ReadI();
		srcId = reader.ReadI();
		srcTemp = reader.ReadI();
		tgtId = reader.ReadI();
		tgtTemp = reader.ReadI();
		tokenId = (int)reader.ReadL();
		tokenCount = (int)reader.ReadL();
		tokenValue = (int)reader.ReadL();
		matchId = (int)reader.ReadL();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_ADDTOKEN result = new SM_ADDTOKEN(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		int num = 0;
		if (baseMatchEngine.iEffSkill.Count > 0)
		{
			num = baseMatchEngine.iEffSkill.Peek();
		}
		if (tgtId > 5000)
		{
			// Ids above 5000 are players and their low four bits give the index; e.g. 10001 & 0xF
			// = 1.
			int playerIndex = tgtId & 0xF;
			baseMatchEngine.iPlayers[playerIndex].AddToken(tokenId, tokenCount, tokenValue, srcId, matchId, num, baseMatchEngine.iActionManager);
		}
		else
		{
			MatchCard matchCard = (baseMatchEngine as NetMatchPEngine).iCardMap[tgtId];
			matchCard.AddToken(tokenId, tokenCount, tokenValue, srcTemp, matchId, num, baseMatchEngine.iActionManager);
		}
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
