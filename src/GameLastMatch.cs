/*
 * Carries the outcome of the last match: mode, rewards, level and experience, ladder standing,
 * opponent details, win state and a hero snapshot, with constants naming match types and win
 * states.
 */
using System.Collections.Generic;
/** 上一场游戏结果 */
public class GameLastMatch{
	public const int MATCH_TYPE_TEST = 0;
	public const int MATCH_TYPE_STORY = 1;
	public const int MATCH_TYPE_STORYSP = 2;
	public const int MATCH_TYPE_INSTANCE = 3;
	public const int MATCH_TYPE_GUIDE = 4;
	/// <summary>
	/// The eight match type values run from 0 to 7 without gaps, matching the eight entries of
	/// iLCTime.
	/// </summary>
	public const int MATCH_TYPE_CHALLENGE = 5;
	public const int MATCH_TYPE_LADDER = 6;
	public const int MATCH_TYPE_CPVP = 7;
	public int matchType;
	public int matchSpecialID;
	public int matchDeck;
	public int matchSkill;
	public int matchId;
	/// <summary>
	/// Has one entry per match type; the story, story SP, instance and guide types have -1.
	/// </summary>
	public static readonly float[] iLCTime = new float[]{
		10f,
		-1,
		-1,
		-1,
		-1,
		0.1f,
		10f,
		10f
	};
	/// <summary>
	/// winState takes one of these four values, and NONE is also the default for a new instance.
	/// </summary>
	public const byte MATCH_WIN_STATE_NONE = 0;
	public const byte MATCH_WIN_STATE_WIN = 1;
	public const byte MATCH_WIN_STATE_LOSE = 2;
	public const byte MATCH_WIN_STATE_DRAW = 3;

	public int stroyOldState;
	public int level;
	public int exp;
	public int type;	// 存储对应方式下的难度等级等
	public int nextBattle;	//0未解锁 1代表可打 2代表全通
	public int headId;	//副本打完返回时显示的头像
	public int money;
	public int gold;
	public string session;
	public List<GameReward> rewards;
	public List<GameReward> spRewards;
	public List<GameReward> missionRewards;
	public int ladderVersion;
	public int ladderGrade;
	public int ladderLevel;
	public int ladderWinStreak;
	public int ladderHideScore;
	public int ladderRanked;
	public string spMusic;
	public string oppName;
	public int oppLevel;
	public long oppId;
	public int oppAvatar;
	public byte winState;
	/// <summary>
	/// Copying into this with SetValue requires its heroSkills list to already exist.
	/// </summary>
	public GameHero heroInfo;
}
