/// <summary>
/// Rebuilds the player's hero table from a protobuf reply when succ is 0, keyed by hero id, and
/// raises tLevel to the highest hero level seen. On a nonzero succ the constructor leaves the table
/// untouched and RunImpl forwards the code to OnNetError.
/// </summary>
public class SS_RELOADHERO : BaseServerPacket
{
	public const int opCode = 1052;

	public const string opCommand = "reloadHero";

	public int succ;

	public SS_RELOADHERO(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		this.succ = msg.succ;
		if (this.succ == 0)
		{
			GamePlayer gPlayer = BaseGameEngine.GetController().playerData;
			// The existing dictionary is cleared and reused if present, otherwise created, so
			// afterwards it holds only the heroes in this reply.
			if (gPlayer.heroInfo != null)
			{
				gPlayer.heroInfo.Clear();
			}
			else
			{
				gPlayer.heroInfo = new System.Collections.Generic.Dictionary<int, GameHero>();
			}
			for (int i = 0; i < msg.hero_info.Count; i++)
			{
				message.protoHeroInfo ph = msg.hero_info[i];
				GameHero gh = new GameHero();
				gh.heroId = ph.hero_id;
				gh.heroLevel = ph.hero_level;
				gh.heroExp = ph.hero_exp;
				gh.winCount = ph.win_count;
				gh.loseCount = ph.lose_count;
				gh.drawCount = ph.draw_count;
				gh.heroSkills = ph.skills;
				// Dictionary.Add throws ArgumentException if the reply repeats a hero id.
				gPlayer.heroInfo.Add(gh.heroId, gh);
				// tLevel is only raised here, never lowered. With tLevel 5 and heroes at levels 3
				// and 7 it ends at 7; with heroes at 3 and 4 it stays 5.
				if (gh.heroLevel > gPlayer.tLevel)
				{
					gPlayer.tLevel = gh.heroLevel;
				}
			}
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_RELOADHERO reloadhero = new SS_RELOADHERO(reader);
		return reloadhero;
	}

	public override int GetOpCode()
	{
		return SS_RELOADHERO.opCode;
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ != 0)
		{
			BaseGameEngine.GetController().OnNetError(this.succ);
		}
	}
}
