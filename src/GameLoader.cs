using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Loads the game's configuration tables (one CSV each, a header row of column names first) and
/// answers the lookups on them. Each config handed over by NetGameEngine's LoadConfig, and the
/// server list, counts once towards NET_CONFIG_COUNT through HTTPConfigEnd, also when its reader
/// is null; Tokens and IlluSet, read here from Resources, do not count.
/// </summary>
public class GameLoader
{
	public delegate void LoadConfigCallBack(ByteReader reader);

	private static GameLoader iInstance;

	private static readonly string[] BASE_TYPE_KEY = {"Creature", "Equipment", "Spell"};

	public GameReward bindReward;
	public GameReward[] downloadReward;

	private ServerInfo[] iServiceInfo = new ServerInfo[0];
	private Dictionary<int, CardTemplate> iCards = new Dictionary<int, CardTemplate>();
	private Dictionary<int, CardTemplate> iSkills = new Dictionary<int, CardTemplate>();
	private Dictionary<int, TokenTemplate> iTokens = new Dictionary<int, TokenTemplate>();
	private Dictionary<int, GameVIP> iVIP = new Dictionary<int, GameVIP>();
	private Dictionary<string, UIEffectData> iUIEffects = new Dictionary<string, UIEffectData>();
	private Dictionary<int, IDataCardContain> iComposeFormats = new Dictionary<int, IDataCardContain>();
	private Dictionary<int, GameReward[]> iDecomposeFormats = new Dictionary<int, GameReward[]>();
	private List<HeroTemplate> iHeroes = new List<HeroTemplate>();
	private Dictionary<int, BaseGameInstance> iStoryMap = new Dictionary<int, BaseGameInstance>();
	private List<BaseGameInstance> iStorys = new List<BaseGameInstance>();
	private List<BaseGameInstance> iHideStorys = new List<BaseGameInstance>();
	private Dictionary<int, GamePlot> iPlots = new Dictionary<int, GamePlot>();
	private List<ShopItem>[] iShopItems = new List<ShopItem>[0];
	private List<GameLoginInfo> iLoginInfo = new List<GameLoginInfo>();
	private List<GameLoginInfo> iCurLoginInfo = new List<GameLoginInfo>();
	private Dictionary<int, GameEvent> iEvents = new Dictionary<int, GameEvent>();
	private Dictionary<int, GameQuest> iQuests = new Dictionary<int, GameQuest>();
	private Dictionary<int, string> iAvatars = new Dictionary<int, string>();
	private List<GameTips> iTips = new List<GameTips>();
	private Dictionary<string, GameIllusionSet> iIllusionSets = new Dictionary<string, GameIllusionSet>();

	public static GameLoader Instance()
	{
		if (iInstance == null)
		{
			iInstance = new GameLoader();
		}
		return iInstance;
	}

	private GameLoader()
	{
		// No config of NetGameEngine's holds the daily quests or the bind and download rewards,
		// so they come from tables of their own in Resources: Csv/Quests and Csv/Rewards.
		LoadQuests("Csv/Quests");
		LoadRewards("Csv/Rewards");
		// The texts the game ships with, until Csv/Localization comes with the configs: the cover's
		// messages show before them, and without them when the server list can't be had.
		SetLocalization(ReadResFile("Csv/Localization"));
	}

	public static int StringToInt32(string str, int def)
	{
		int ret;
		if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret))
		{
			return ret;
		}
		return def;
	}

	public static float StringToFloat(string str, float def)
	{
		float ret;
		if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
		{
			return ret;
		}
		return def;
	}

	private static void ConfigEnd()
	{
		if (BaseGameEngine.GetController() != null)
		{
			BaseGameEngine.GetController().HTTPConfigEnd();
		}
	}

	/// <summary>
	/// Reads the next data row as a copy, skipping rows with an empty first column; null at the end.
	/// </summary>
	private static string[] ReadRow(ByteReader reader)
	{
		for (BetterList<string> row = reader.ReadCSV(); row != null; row = reader.ReadCSV())
		{
			string[] values = row.ToArray();
			if (values.Length > 0 && !string.IsNullOrEmpty(values[0]))
			{
				return values;
			}
		}
		return null;
	}

	/// <summary>
	/// The data rows of a table, after its header row; none when reader is null.
	/// </summary>
	private static IEnumerable<string[]> ReadRows(ByteReader reader)
	{
		if (reader == null)
		{
			yield break;
		}
		reader.ReadCSV();
		for (string[] values = ReadRow(reader); values != null; values = ReadRow(reader))
		{
			yield return values;
		}
	}

	private static ByteReader ReadResFile(string path)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		if (asset == null)
		{
			return null;
		}
		return new ByteReader(asset);
	}

	private static GameReward[] ReadRewards(string str)
	{
		List<GameReward> rewards = BaseGameInstance.GetRewardArray(str);
		if (rewards == null)
		{
			return new GameReward[0];
		}
		return rewards.ToArray();
	}

	private static string[] ReadStrings(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return new string[0];
		}
		return str.Split('|');
	}

	/// <summary>
	/// Skills are "id:val1:val2:val3:bits" joined by ';', bits being the 27 MatchSkill values
	/// joined by '|'.
	/// </summary>
	private static MatchSkill[] ReadSkills(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return new MatchSkill[0];
		}
		string[] skills = str.Split(';');
		MatchSkill[] ret = new MatchSkill[skills.Length];
		for (int i = 0; i < skills.Length; i++)
		{
			string[] vals = skills[i].Split(':');
			string bits = string.Empty;
			if (vals.Length > 4)
			{
				bits = vals[4];
			}
			ret[i] = new MatchSkill(StringToInt32(vals[0], 0),
				vals.Length > 1 ? StringToInt32(vals[1], 0) : 0,
				vals.Length > 2 ? StringToInt32(vals[2], 0) : 0,
				vals.Length > 3 ? StringToInt32(vals[3], 0) : 0,
				bits);
		}
		return ret;
	}

	/// <summary>
	/// Columns id,name,cClass,quality,limit,baseType,baseType1,childType,childType1,role,side,
	/// maxUsed,price,faceId,headSprite,sounds,desc,backDesc,artist,skills (Cards and Skills).
	/// </summary>
	private static CardTemplate ReadCardTemplate(string[] values)
	{
		CardTemplate ct = new CardTemplate();
		ct.id = StringToInt32(values[0], 0);
		ct.name = values[1];
		ct.cClass = (byte)StringToInt32(values[2], 0);
		ct.quality = (byte)StringToInt32(values[3], 0);
		ct.limit = (byte)StringToInt32(values[4], 0);
		ct.baseType = (byte)StringToInt32(values[5], 0);
		ct.baseType1 = (byte)StringToInt32(values[6], 0);
		ct.childType = (byte)StringToInt32(values[7], 0);
		ct.childType1 = (byte)StringToInt32(values[8], 0);
		ct.role = (byte)StringToInt32(values[9], 0);
		ct.side = (byte)StringToInt32(values[10], 0);
		ct.maxUsed = StringToInt32(values[11], 0);
		ct.price = (short)StringToInt32(values[12], 0);
		ct.faceId = StringToInt32(values[13], 0);
		ct.headSprite = values[14];
		ct.sounds = ReadStrings(values[15]);
		ct.desc = values[16];
		ct.backDesc = values[17];
		ct.artist = values[18];
		ct.skills = ReadSkills(values[19]);
		return ct;
	}

	#region Server list

	/// <summary>
	/// The initGame.php answer: a header row, then name,state,prohibitTime,configAddress,
	/// loginAddress,billAddress,resourceAddress,versionLimit,newVewsionAddress per server.
	/// </summary>
	public void LoadService(ByteReader reader)
	{
		List<ServerInfo> list = new List<ServerInfo>();
		foreach (string[] values in ReadRows(reader))
		{
			ServerInfo si = new ServerInfo();
			si.name = values[0];
			si.state = StringToInt32(values[1], 0);
			long.TryParse(values[2], out si.prohibitTime);
			si.configAddress = values[3];
			si.loginAddress = values[4];
			si.billAddress = values[5];
			si.resourceAddress = values[6];
			si.versionLimit = values[7];
			si.newVewsionAddress = values[8];
			list.Add(si);
		}
		iServiceInfo = list.ToArray();
		ConfigEnd();
	}

	public ServerInfo[] GetServiceInfo()
	{
		return iServiceInfo;
	}

	#endregion

	#region Cards

	public void LoadResGameCards(ByteReader reader)
	{
		iCards.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			CardTemplate ct = ReadCardTemplate(values);
			iCards[ct.id] = ct;
		}
		ConfigEnd();
	}

	/// <summary>
	/// Hero skills, in the same columns as the cards.
	/// </summary>
	public void LoadResGameSkills(ByteReader reader)
	{
		iSkills.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			CardTemplate ct = ReadCardTemplate(values);
			iSkills[ct.id] = ct;
		}
		ConfigEnd();
	}

	/// <summary>
	/// Nothing reads CardExDesc back, so it holds the plainest extra card text: columns id,backDesc,
	/// the text shown beside a card's illustration, set on the cards already loaded.
	/// </summary>
	public void LoadResCardExDesc(ByteReader reader)
	{
		foreach (string[] values in ReadRows(reader))
		{
			CardTemplate ct = GetGameCard(StringToInt32(values[0], 0));
			if (ct != null)
			{
				ct.backDesc = values[1];
			}
		}
		ConfigEnd();
	}

	public CardTemplate GetGameCard(int id)
	{
		CardTemplate ct;
		if (iCards.TryGetValue(id, out ct))
		{
			return ct;
		}
		return null;
	}

	public CardTemplate GetGameSkill(int id)
	{
		CardTemplate ct;
		if (iSkills.TryGetValue(id, out ct))
		{
			return ct;
		}
		return null;
	}

	/// <summary>
	/// Columns id,name,effSet.
	/// </summary>
	public void LoadResTokens(string resPath)
	{
		iTokens.Clear();
		ByteReader reader = ReadResFile(resPath);
		foreach (string[] values in ReadRows(reader))
		{
			TokenTemplate token = new TokenTemplate();
			token.id = StringToInt32(values[0], 0);
			token.name = values[1];
			token.effSet = StringToInt32(values[2], 0);
			iTokens[token.id] = token;
		}
	}

	public TokenTemplate GetToken(int id)
	{
		TokenTemplate token;
		if (iTokens.TryGetValue(id, out token))
		{
			return token;
		}
		return null;
	}

	/// <summary>
	/// Columns faceId,x,y,w,h: the part of a card's illustration shown in a deck row.
	/// </summary>
	public void LoadIllusionSet(string resPath)
	{
		iIllusionSets.Clear();
		ByteReader reader = ReadResFile(resPath);
		foreach (string[] values in ReadRows(reader))
		{
			GameIllusionSet gis = new GameIllusionSet();
			gis.illX = StringToInt32(values[1], 0);
			gis.illY = StringToInt32(values[2], 0);
			gis.illW = StringToInt32(values[3], 0);
			gis.illH = StringToInt32(values[4], 0);
			iIllusionSets[values[0]] = gis;
		}
	}

	public GameIllusionSet GetIllusionSet(string faceId)
	{
		GameIllusionSet gis;
		if (iIllusionSets.TryGetValue(faceId, out gis))
		{
			return gis;
		}
		return null;
	}

	/// <summary>
	/// Columns formatID,resultCardTId,requestItem,friendCardTimes,isNeedShare, keyed by the
	/// result card.
	/// </summary>
	public void LoadResGameFormats(ByteReader reader)
	{
		iComposeFormats.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			GameComposeFormat gcf = new GameComposeFormat();
			gcf.formatID = StringToInt32(values[0], 0);
			gcf.resultCardTId = StringToInt32(values[1], 0);
			gcf.requestItem = ReadRewards(values[2]);
			gcf.friendCardTimes = StringToInt32(values[3], 0);
			gcf.isNeedShare = StringToInt32(values[4], 0) != 0;
			iComposeFormats[gcf.resultCardTId] = gcf;
		}
		ConfigEnd();
	}

	public Dictionary<int, IDataCardContain> GetComposeFormats()
	{
		return iComposeFormats;
	}

	/// <summary>
	/// Columns quality,rewards: what melting a card of that quality gives.
	/// </summary>
	public void LoadDeomposeFormat(ByteReader reader)
	{
		iDecomposeFormats.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			iDecomposeFormats[StringToInt32(values[0], 0)] = ReadRewards(values[1]);
		}
		ConfigEnd();
	}

	public GameReward[] GetDeomposeFormat(int quality)
	{
		GameReward[] rewards;
		if (iDecomposeFormats.TryGetValue(quality, out rewards))
		{
			return rewards;
		}
		return null;
	}

	public string GetRaceStr(int childType)
	{
		return GetTypeStr("RACE" + childType);
	}

	public string GetOccupationStr(int childType1)
	{
		return GetTypeStr("OCCU" + childType1);
	}

	public string GetBasetypeStr(int baseType)
	{
		if (baseType < BASE_TYPE_KEY.Length)
		{
			return GetTypeStr(BASE_TYPE_KEY[baseType]);
		}
		return string.Empty;
	}

	public string GetChildtypeStr(int baseType, int baseType1)
	{
		return GetTypeStr("CTYPE" + baseType + baseType1);
	}

	public string GetSideStr(int side)
	{
		return GetTypeStr("SIDE" + side);
	}

	private static string GetTypeStr(string key)
	{
		if (Localization.Exists(key))
		{
			return Localization.Get(key);
		}
		return string.Empty;
	}

	#endregion

	#region Heroes

	/// <summary>
	/// Columns id,name,desc,skills (skill ids joined by ','). Ids run 1..N in order, as callers
	/// index the list with id-1.
	/// </summary>
	public void LoadResHero(ByteReader reader)
	{
		iHeroes.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			HeroTemplate hero = new HeroTemplate();
			hero.id = StringToInt32(values[0], 0);
			hero.name = values[1];
			hero.desc = values[2];
			hero.skills = BaseGameInstance.GetIntArray(values[3]);
			if (hero.skills == null)
			{
				hero.skills = new int[0];
			}
			iHeroes.Add(hero);
		}
		ConfigEnd();
	}

	public List<HeroTemplate> GetHeroList()
	{
		return iHeroes;
	}

	public HeroTemplate GetHero(int id)
	{
		for (int i = 0; i < iHeroes.Count; i++)
		{
			if (iHeroes[i].id == id)
			{
				return iHeroes[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Columns level,exp: the experience of each level, level 1 first.
	/// </summary>
	public void LoadLevelSet(ByteReader reader)
	{
		GameHero.heroLevelSet = new List<int>();
		foreach (string[] values in ReadRows(reader))
		{
			GameHero.heroLevelSet.Add(StringToInt32(values[1], 0));
		}
		ConfigEnd();
	}

	/// <summary>
	/// Columns id,textureName: the portrait under RTA/ of each enemy or avatar id.
	/// </summary>
	public void LoadAvatarSet(ByteReader reader)
	{
		iAvatars.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			iAvatars[StringToInt32(values[0], 0)] = values[1];
		}
		ConfigEnd();
	}

	public string GetAvatar(int id)
	{
		string name;
		if (iAvatars.TryGetValue(id, out name))
		{
			return name;
		}
		return null;
	}

	#endregion

	#region VIP

	/// <summary>
	/// Columns Level,Icon,Exp,Cash,DeckMax,FriendMax,Shop,ShopRes,Task,FriendCardUse,
	/// FriendCardSet,FriendCardDailyMax,CardBack,UpdateExp.
	/// </summary>
	public void LoadVIP(ByteReader reader)
	{
		iVIP.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			GameVIP vip = new GameVIP();
			vip.Level = StringToInt32(values[0], 0);
			vip.Icon = values[1];
			vip.Exp = StringToFloat(values[2], 0);
			vip.Cash = StringToFloat(values[3], 0);
			vip.DeckMax = StringToInt32(values[4], 0);
			vip.FriendMax = StringToInt32(values[5], 0);
			vip.Shop = StringToInt32(values[6], 0);
			vip.ShopRes = StringToInt32(values[7], 0);
			vip.Task = StringToInt32(values[8], 0);
			vip.FriendCardUse = StringToInt32(values[9], 0);
			vip.FriendCardSet = StringToInt32(values[10], 0);
			vip.FriendCardDailyMax = StringToInt32(values[11], 0);
			vip.CardBack = StringToInt32(values[12], 0);
			vip.UpdateExp = StringToInt32(values[13], 1);
			iVIP[vip.Level] = vip;
		}
		ConfigEnd();
	}

	public GameVIP GetVIPInstance(int vipLevel)
	{
		GameVIP vip;
		if (iVIP.TryGetValue(vipLevel, out vip))
		{
			return vip;
		}
		return null;
	}

	#endregion

	#region Stories

	/// <summary>
	/// One row per story entry in BaseGameInstance.CreateItem's column layout. A row whose
	/// parentId names a menu is added to that menu, in row order.
	/// </summary>
	public void LoadGameStroys(ByteReader reader)
	{
		iStoryMap.Clear();
		iStorys.Clear();
		iHideStorys.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			// CreateItem reads the columns up to colBounds (19) without checking.
			if (values.Length < 19)
			{
				continue;
			}
			BaseGameInstance bgi = BaseGameInstance.CreateItem(values);
			if (bgi != null)
			{
				iStoryMap[bgi.id] = bgi;
				iStorys.Add(bgi);
			}
		}
		for (int i = 0; i < iStorys.Count; i++)
		{
			GameInstanceMenu menu = GetStoryInstance(iStorys[i].parentId) as GameInstanceMenu;
			if (menu != null)
			{
				menu.AddItem(iStorys[i]);
			}
		}
		ConfigEnd();
	}

	public BaseGameInstance GetStoryInstance(int id)
	{
		BaseGameInstance bgi;
		if (iStoryMap.TryGetValue(id, out bgi))
		{
			return bgi;
		}
		return null;
	}

	public BaseGameInstance[] GetStorys()
	{
		return iStorys.ToArray();
	}

	/// <summary>
	/// Sets every loaded entry back to its initial state and forgets the hidden ones.
	/// </summary>
	public void ClearStorys()
	{
		for (int i = 0; i < iHideStorys.Count; i++)
		{
			iStoryMap.Remove(iHideStorys[i].id);
		}
		iHideStorys.Clear();
		for (int i = 0; i < iStorys.Count; i++)
		{
			iStorys[i].canSelected = BaseGameInstance.STATE_INIT_NOT;
		}
	}

	/// <summary>
	/// Registers an entry the tables don't hold (a record of the server's), for GetStoryInstance.
	/// </summary>
	public void AddHideStory(BaseGameInstance story)
	{
		if (!iStoryMap.ContainsKey(story.id))
		{
			iStoryMap[story.id] = story;
			iHideStorys.Add(story);
		}
	}

	public GameInstanceMenu GetSpeicalMenu()
	{
		for (int i = 0; i < iStorys.Count; i++)
		{
			GameInstanceMenu menu = iStorys[i] as GameInstanceMenu;
			if (menu != null && menu.isSpecial)
			{
				return menu;
			}
		}
		return null;
	}

	/// <summary>
	/// Columns id,type,autoNext,talks,views,viewType; talks and views are joined by '|'.
	/// </summary>
	public void LoadGamePlot(ByteReader reader)
	{
		iPlots.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			GamePlot plot = new GamePlot();
			plot.mID = StringToInt32(values[0], 0);
			plot.mType = StringToInt32(values[1], 0);
			plot.mAutoNext = StringToInt32(values[2], 0) != 0;
			plot.mTalkData = ReadStrings(values[3]);
			plot.mViewData = ReadStrings(values[4]);
			plot.mViewType = (PlotViewUI.ViewType)StringToInt32(values[5], 0);
			iPlots[plot.mID] = plot;
		}
		ConfigEnd();
	}

	public GamePlot GetPlotInstance(int id)
	{
		GamePlot plot;
		if (iPlots.TryGetValue(id, out plot))
		{
			return plot;
		}
		return null;
	}

	#endregion

	#region Shop

	/// <summary>
	/// Columns merchandiseId,parent,type,icon,iconHighlight,name,desc,desc1,price,count,bundleId,
	/// vip,tab,rewards. A row with a parent is a child of that row; the others are listed in their
	/// tab. rewards is for the server.
	/// </summary>
	public void LoadResShop(ByteReader reader)
	{
		List<ShopItem> items = new List<ShopItem>();
		List<int> tabs = new List<int>();
		int tabCount = 0;
		foreach (string[] values in ReadRows(reader))
		{
			ShopItem item = new ShopItem();
			item.merchandiseId = StringToInt32(values[0], 0);
			item.parent = StringToInt32(values[1], 0);
			item.type = StringToInt32(values[2], 0);
			item.icon = values[3];
			item.iconHighlight = values[4];
			item.name = values[5];
			item.desc = values[6];
			item.desc1 = values[7];
			item.price = StringToFloat(values[8], 0);
			item.count = StringToInt32(values[9], 0);
			item.bundleId = values[10];
			item.vip = StringToInt32(values[11], 0);
			int tab = StringToInt32(values[12], 0);
			items.Add(item);
			tabs.Add(tab);
			if (tab + 1 > tabCount)
			{
				tabCount = tab + 1;
			}
		}
		iShopItems = new List<ShopItem>[tabCount];
		for (int i = 0; i < tabCount; i++)
		{
			iShopItems[i] = new List<ShopItem>();
		}
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].parent == 0)
			{
				iShopItems[tabs[i]].Add(items[i]);
				continue;
			}
			for (int j = 0; j < items.Count; j++)
			{
				if (items[j].merchandiseId == items[i].parent)
				{
					items[j].AddChild(items[i]);
					break;
				}
			}
		}
		ConfigEnd();
	}

	public List<ShopItem>[] GetShopItems()
	{
		return iShopItems;
	}

	/// <summary>
	/// Columns iconId,prefabPath,x,y,z,scale: the effect shown on a shop icon.
	/// </summary>
	public void LoadResUIEffect(ByteReader reader)
	{
		iUIEffects.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			UIEffectData data = new UIEffectData();
			data.iconId = values[0];
			data.prefabPath = values[1];
			data.pos = new Vector3(StringToFloat(values[2], 0), StringToFloat(values[3], 0), StringToFloat(values[4], 0));
			data.scale = StringToFloat(values[5], 1);
			iUIEffects[data.iconId] = data;
		}
		ConfigEnd();
	}

	public UIEffectData GetUIEffect(string icon)
	{
		UIEffectData data;
		if (icon != null && iUIEffects.TryGetValue(icon, out data))
		{
			return data;
		}
		return null;
	}

	#endregion

	#region Login rewards

	/// <summary>
	/// Columns type,loginTotial,rewards. type is the login type the server names; loginTotial 0
	/// is the daily reward.
	/// </summary>
	public void LoadLoginInfo(ByteReader reader)
	{
		iLoginInfo.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			GameLoginInfo info = new GameLoginInfo();
			info.type = StringToInt32(values[0], 0);
			info.loginTotial = StringToInt32(values[1], 0);
			info.Reward = ReadRewards(values[2]);
			iLoginInfo.Add(info);
		}
		RefreshLoginInfo(0);
		ConfigEnd();
	}

	public void RefreshLoginInfo(int loginType)
	{
		iCurLoginInfo = new List<GameLoginInfo>();
		for (int i = 0; i < iLoginInfo.Count; i++)
		{
			if (iLoginInfo[i].type == loginType)
			{
				iCurLoginInfo.Add(iLoginInfo[i]);
			}
		}
	}

	/// <summary>
	/// The login type's rewards by total days, the last day first: LoginRewardUI walks them from the
	/// end and keeps the first five from today on. all adds the daily reward (loginTotial 0).
	/// </summary>
	public GameLoginInfo[] GetLoginInfo(bool all = false)
	{
		List<GameLoginInfo> list = new List<GameLoginInfo>();
		for (int i = 0; i < iCurLoginInfo.Count; i++)
		{
			if (all || iCurLoginInfo[i].loginTotial > 0)
			{
				list.Add(iCurLoginInfo[i]);
			}
		}
		list.Sort(delegate(GameLoginInfo a, GameLoginInfo b) { return b.loginTotial.CompareTo(a.loginTotial); });
		return list.ToArray();
	}

	public GameLoginInfo GetLoginInfoInstance(int totalDay)
	{
		for (int i = 0; i < iCurLoginInfo.Count; i++)
		{
			if (iCurLoginInfo[i].loginTotial == totalDay)
			{
				return iCurLoginInfo[i];
			}
		}
		return null;
	}

	/// <summary>
	/// How many total-days rewards are still ahead: the later days, and today's while it is not
	/// yet taken (loginCount 0 or 1).
	/// </summary>
	public int GetLoginInfoCount(int totalDays, int loginCount)
	{
		int count = 0;
		for (int i = 0; i < iCurLoginInfo.Count; i++)
		{
			int day = iCurLoginInfo[i].loginTotial;
			if (day > totalDays || (day == totalDays && day > 0 && (loginCount == 0 || loginCount == 1)))
			{
				count++;
			}
		}
		return count;
	}

	#endregion

	#region Events and quests

	/// <summary>
	/// Columns id,name,info,showTime,startTime,closeTime,uiImage,uiEffect,stepProgressMax,
	/// stepParamMax,rewards,param (kind is the server's). The step lists are joined by ',', the
	/// rewards of each step by '/'. Progress and steps come from the server.
	/// </summary>
	public void LoadEvents(ByteReader reader)
	{
		iEvents.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			GameEvent e = new GameEvent();
			e.id = StringToInt32(values[0], 0);
			e.name = values[1];
			e.info = values[2];
			long.TryParse(values[3], out e.showTime);
			long.TryParse(values[4], out e.startTime);
			long.TryParse(values[5], out e.closeTime);
			e.uiImage = values[6];
			e.uiEffect = values[7];
			e.stepProgressMax = BaseGameInstance.GetIntArray(values[8]);
			e.stepParamMax = BaseGameInstance.GetIntArray(values[9]);
			e.reward = BaseGameInstance.GetRewardArrays(values[10]);
			e.param = StringToInt32(values[11], 0);
			iEvents[e.id] = e;
		}
		ConfigEnd();
	}

	public GameEvent GetEvent(int actId)
	{
		GameEvent e;
		if (iEvents.TryGetValue(actId, out e))
		{
			return e;
		}
		return null;
	}

	/// <summary>
	/// Columns id,name,info,uiImage,uiEffect,rewards (target, kind and param are the server's); id
	/// is the server's mission type.
	/// </summary>
	private void LoadQuests(string resPath)
	{
		iQuests.Clear();
		ByteReader reader = ReadResFile(resPath);
		foreach (string[] values in ReadRows(reader))
		{
			GameQuest quest = new GameQuest();
			quest.id = StringToInt32(values[0], 0);
			quest.name = values[1];
			quest.info = values[2];
			quest.uiImage = values[3];
			quest.uiEffect = values[4];
			quest.reward = ReadRewards(values[5]);
			iQuests[quest.id] = quest;
		}
	}

	public GameQuest GetQuest(int missionType)
	{
		GameQuest quest;
		if (iQuests.TryGetValue(missionType, out quest))
		{
			return quest;
		}
		return null;
	}

	/// <summary>
	/// The quests of the player's mission types, in the server's order.
	/// </summary>
	public GameQuest[] GetMyQuest()
	{
		List<int> types = BaseGameEngine.GetController().playerData.questData;
		if (types == null)
		{
			return new GameQuest[0];
		}
		GameQuest[] ret = new GameQuest[types.Count];
		for (int i = 0; i < types.Count; i++)
		{
			ret[i] = GetQuest(types[i]);
		}
		return ret;
	}

	/// <summary>
	/// Columns key,rewards: "bind" (the first one is shown) and "download".
	/// </summary>
	private void LoadRewards(string resPath)
	{
		ByteReader reader = ReadResFile(resPath);
		foreach (string[] values in ReadRows(reader))
		{
			GameReward[] rewards = ReadRewards(values[1]);
			if (values[0] == "bind" && rewards.Length > 0)
			{
				bindReward = rewards[0];
			}
			else if (values[0] == "download")
			{
				downloadReward = rewards;
			}
		}
	}

	#endregion

	#region Tips and texts

	/// <summary>
	/// Columns weight,content.
	/// </summary>
	public void LoadResTips(ByteReader reader)
	{
		iTips.Clear();
		foreach (string[] values in ReadRows(reader))
		{
			GameTips tips = new GameTips();
			tips.weight = StringToInt32(values[0], 1);
			tips.content = values[1];
			iTips.Add(tips);
		}
		ConfigEnd();
	}

	/// <summary>
	/// A tip picked at random by weight; a blank one when there are none.
	/// </summary>
	public GameTips GetTips()
	{
		int total = 0;
		for (int i = 0; i < iTips.Count; i++)
		{
			total += iTips[i].weight;
		}
		if (total > 0)
		{
			int pick = Random.Range(0, total);
			for (int i = 0; i < iTips.Count; i++)
			{
				pick -= iTips[i].weight;
				if (pick < 0)
				{
					return iTips[i];
				}
			}
		}
		GameTips blank = new GameTips();
		blank.content = string.Empty;
		return blank;
	}

	/// <summary>
	/// A header row "KEY,&lt;language&gt;", then key,text rows.
	/// </summary>
	public void ReLoadLocalFile(ByteReader reader)
	{
		SetLocalization(reader);
		ConfigEnd();
	}

	private static void SetLocalization(ByteReader reader)
	{
		if (reader != null)
		{
			string[] header = ReadRow(reader);
			string language = "English";
			if (header != null && header.Length > 1)
			{
				language = header[1];
			}
			Dictionary<string, string> dict = new Dictionary<string, string>();
			for (string[] values = ReadRow(reader); values != null; values = ReadRow(reader))
			{
				if (values.Length > 1)
				{
					dict[values[0]] = values[1];
				}
			}
			Localization.Set(language, dict);
		}
	}

	#endregion

	public Texture LoadResTexture(string resPath)
	{
		int state = 0;
		return BaseGameEngine.GetController().resourceManager.LoadResTexture(resPath, ref state);
	}
}
