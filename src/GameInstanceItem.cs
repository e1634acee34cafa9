using System.Collections.Generic;

/** 游戏副本中栏目的每一块 */
public class GameInstanceItem:BaseGameInstance{
	public const int PLOT_START = 0;		// 进入剧情描述
	public const int PLOT_PREPARE = 1;		// 配牌前的剧情
	public const int PLOT_FIGHT = 2;		// 战斗
	public const int PLOT_WIN = 3;			// 胜利前的剧情

	public int headId;
	public string lscrName;
	public List<GameReward> rewards, drop;
	/// <summary>
	/// Indexed by the PLOT_ constants, so their values 0–3 must keep this order.
	/// </summary>
	public int[] plots;	//四段剧情，PLOT_START PLOT_PREPARE PLOT_FIGHT PLOT_WIN 1可用，0不可用
}
