/// <summary>
/// Applies damage to a player or a card. The value is subtracted straight from HP with no lower
/// bound. A nonzero value also queues floating text showing the negated amount, plus
/// AddCheckGuild(4). Parsing reads four ints then two longs.
/// </summary>
public class SM_BATTLEDAMAGE : BaseServerPacket
{
	public const int opCode = 13;

	public const string opCommand = "battleDamage";

	public int srcId;

	public int srcCardTemp;

	public int tgtId;

	public int tgtCardTemp;

	public int btlValue;

	public int btlAttrib;

	public SM_BATTLEDAMAGE(IPacketReader reader)
	{
		srcId = reader.ReadI();
		srcCardTemp = reader.ReadI();
		tgtId = reader.ReadI();
		tgtCardTemp = reader.ReadI();
		btlValue = (int)reader.ReadL();
		btlAttrib = (int)reader.ReadL();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_BATTLEDAMAGE result = new SM_BATTLEDAMAGE(reader);
		return result;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		int num = 0;
		if (tgtId > 5000)
		{
			// Player ids carry a 10000 offset; e.g. tgtId 10001 hits iPlayers[1].
			num = tgtId - 10000;
			MatchPlayer matchPlayer = baseMatchEngine.iPlayers[num];
			matchPlayer.playerHp -= btlValue;
		}
		else
		{
			MatchCard matchCard = baseMatchEngine.iCardMap[tgtId];
			matchCard.hp -= btlValue;
		}
		if (btlValue != 0)
		{
			baseMatchEngine.iActionManager.AddShowEffectText(srcId, tgtId, -btlValue, 0f);
			baseMatchEngine.iActionManager.AddCheckGuild(4);
		}
	}

	public override int GetOpCode()
	{
		return opCode;
	}
}
