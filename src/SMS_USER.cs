/// <summary>
/// Describes one duelist and turns it into a MatchPlayer. The reader constructor fills only uid,
/// duel id, card count and HP, in that order, and leaves the other fields 0 or null. The protobuf
/// constructor fills every field. CreatePlayer copies the values, with starting and maximum HP
/// equal and mana starting at zero.
/// </summary>
public class SMS_USER
{
	public long uId;

	public int duelId;

	public int cardCount;

	public int userHp;

	public int heroId;

	public int avatar;

	public int skillId;

	public int duelType;

	public int cardBack;

	public int ladder;

	public string ladderName;

	public SMS_USER(IPacketReader reader)
	{
		uId = reader.ReadL();
		duelId = reader.ReadI();
		cardCount = reader.ReadI();
		userHp = reader.ReadI();
	}

	public SMS_USER(message.protoDuelist pd)
	{
		uId = pd.duelist_id;
		duelId = pd.id_in_duel;
		cardCount = pd.card_num;
		userHp = pd.init_life;
		heroId = pd.hero_id;
		avatar = pd.avatar;
		skillId = pd.skill_id;
		duelType = pd.duelist_type;
		cardBack = pd.card_back;
		ladder = pd.ladder_level;
		ladderName = pd.username;
		// A card back of 0 falls back to the local player's selected card back.
		if (cardBack == 0)
		{
			cardBack = BaseGameEngine.GetController().playerData.selectedCardBack;
		}
	}

	public static SMS_USER CreatePacket(IPacketReader reader)
	{
		SMS_USER result = new SMS_USER(reader);
		return result;
	}

	public MatchPlayer CreatePlayer()
	{
		MatchPlayer matchPlayer = new MatchPlayer(cardCount);
		matchPlayer.uId = uId;
		matchPlayer.playerLadder = ladder;
		matchPlayer.playerName = ladderName;
		matchPlayer.playerHp = userHp;
		matchPlayer.playerMaxHp = userHp;
		matchPlayer.playerMp = 0;
		matchPlayer.playerMaxMp = 0;
		matchPlayer.playerId = duelId;
		// Example: duelId 1 gives matchId 10001; the match packets treat target ids above 5000 as
		// players.
		matchPlayer.matchId = 10000 + duelId;
		matchPlayer.playerAllay = duelId;
		matchPlayer.playerAvatar = avatar;
		matchPlayer.playerHero = heroId;
		matchPlayer.playerCardBack = cardBack;
		matchPlayer.playerSkill = new MatchPlayerSkill();
		matchPlayer.playerSkill.actCount = 0;
		matchPlayer.playerSkill.skillBase = GameLoader.Instance().GetGameSkill(skillId);
		return matchPlayer;
	}
}
