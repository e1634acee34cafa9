/*
 * Stores a player's hero stats and skills, copies them from another hero, and reads level
 * thresholds from the shared static heroLevelSet table.
 */
using System.Collections.Generic;

/** 玩家主人公属性 */
public class GameHero{
	public int heroId;
	public int heroLevel;
	public int heroExp;
	public int winCount;
	public int loseCount;
	public int drawCount;
	public List<int> heroSkills;
	public static List<int> heroLevelSet;
	public void SetValue(GameHero hero){
		heroId = hero.heroId;
		heroLevel = hero.heroLevel;
		heroExp = hero.heroExp;
		winCount = hero.winCount;
		loseCount = hero.loseCount;
		drawCount = hero.drawCount;
		// The existing list is cleared and refilled rather than replaced, so heroSkills must
		// already be non-null.
		heroSkills.Clear();
		heroSkills.AddRange(hero.heroSkills);
	}
	public static void GetLevelSet(ref int current_s, ref int current_e, int level){
		// level is 1-based: level 1 reads heroLevelSet[0], and current_s is never changed.
		current_e = heroLevelSet[level - 1];
	}
}

/** 人物替身部分属性 */
public class GameIllusionSet{
	public int illX, illY, illW, illH;
}
