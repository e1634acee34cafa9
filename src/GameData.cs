/*
 * Holds the game's plain data records and the live match state for cards and players. GamePlayer
 * carries the account data loaded from the server and answers small queries over it, such as which
 * decks hold a card or whether a prize mail is present. During a match, MatchPlayer owns lists of
 * MatchCard objects by zone, and each card and player keeps a token list that decides costs,
 * defence, attack targets and which skills may be used. Token and stat changes are not drawn here:
 * they are queued on an ActionManager as add, remove, reset and cost actions with a delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLoginInfo {
    public int type;
    public int loginTotial;
    public GameReward[] Reward;
}

public class GamePlayer {
	public bool isReady;		// 玩家COPY模型是否已准备

    public long uId;            // 玩家ID
    public string name;         // 玩家名
    public int avatar;          // 玩家头像
    public int vipLevel;        // 玩家VIP等级
    public int vipExp;          // 玩家VIP经验
    public int money;           // 玩家点卷
    public int gold;            // 玩家金币
    public int ticket;          // 玩家卡劵
    public int[] playResouce;   // 玩家资源：资源* 15，势力卡* 15，角色卡* 5，套牌* 5，套牌卡盒* 5
    public Dictionary<int, GameHero> heroInfo;   // 玩家拥有的所有角色信息
    public int tLevel;          // 玩家修炼厅等级
    public Dictionary<int, IDataCardContain> cards;     // 玩家Card集合(卡牌ID，数量)
    public List<GameDeck> decks;               // 玩家构筑牌组
    public List<BaseGameInstance> storys;             // 玩家剧情副本
    public List<BaseGameInstance> instances;          // 玩家副本数据
    public int[] cardPackges;   // 卡盒Cardres对应
    public int selectedCardBack = 1;
    public List<GameStranger> recentRival;      // 玩家最近的对手, 大小5

    public Dictionary<long, GameFriend> friendsData;    	// 玩家好友表
    public List<GameFriendApply> friendsApplyData;          // 玩家加好友请求
    public List<GameFriendMessage> friendsMessage;          // 好友留言
	public bool isNewFriendsMessage = false;	// 是否有好友留言

    public GameFriendCard friendCard;           // 好友支援卡属性
    public List<Broadcast> townhallSysBroadcast;		// 大厅信息：系统播报
	public List<Mail> townhallSysPrize;					// 大厅信息：私人奖励信
	public List<Mail> townhallSysInfo;					// 大厅信息：动态信
	public List<Mail> townhallSysNotice;				// 大厅信息：侠园公告

    public int ladderVersion;           // ELO天梯赛历史版本
    public int ladderGrade;             // ELO天梯赛等级 (目前分段)
    public int ladderLevel;             // ELO天梯赛段位
    public int ladderWinStreak;         // ELO天梯赛连胜次数
    public int ladderHideScore;         // ELO天梯赛隐藏分
    public int ladderRanked;            // ELO天梯赛名次

    public int breakMatch;              // 玩家中途退出对战场,将匹配到异常状态对手再次进入匹配状态, 奖励与惩罚等
	public List<int> cardBacks;			// 玩家拥有的cardBack
	public int[] playerStep;
	public int loginTotialDays;
	public int loginCount;
	public int loginType;
	public int downloadPackage;
	public List<int> questData;
	public List<GameEventData> eventData;
	/// <summary>
	/// Scans the prize mail list for a mail with the given unique id; a null or empty list, or null
	/// entries, count as no match.
	/// </summary>
	public bool IsHavePrizeMail (long aID)
	{
		if(townhallSysPrize == null || townhallSysPrize.Count <= 0)
			return false;
		for (int i = 0; i < townhallSysPrize.Count; ++i)
			if(townhallSysPrize[i] != null && townhallSysPrize[i].uId == aID)
				return true;
		return false;
	}
	
    /// <summary>
    /// Reads the controller's current player, not this instance, for its own id and friend table.
    /// The flag becomes true on the first unopened message from someone other than that player
    /// whose id maps to a non-null friend entry, and false if none match. If the message list is
    /// null or empty the flag keeps its old value.
    /// </summary>
    public void CheckNewFriendsMessage()
    {
        if (friendsMessage != null && friendsMessage.Count > 0)
        {
            for (int i = 0; i < friendsMessage.Count; i++)
            {
                if (friendsMessage[i] != null && !friendsMessage[i].isOpen && friendsMessage[i].uId != BaseGameEngine.GetController().playerData.uId 
					&& BaseGameEngine.GetController().playerData.friendsData.ContainsKey(friendsMessage[i].uId)
					&& BaseGameEngine.GetController().playerData.friendsData[friendsMessage[i].uId] != null)
                {
                    isNewFriendsMessage = true;
                    return;
                }
            }
            isNewFriendsMessage = false;
        }
    }

    /// <summary>
    /// 获取卡组拥有数量
    /// </summary>
    /// <param name="aCardID"></param>
    /// <param name="aCount"></param>
    /// <returns></returns>
    public int[] CheckDeckCardCount(int aCardID, int aCount)
    {
        // Collects the id of every non-null deck whose CardCount for the card is at least aCount.
        // For example, with aCount 2, a deck holding 3 copies is listed and one holding 1 is not.
        // No decks gives an empty array.
        List<int> list = new List<int>();
        if (decks != null && decks.Count > 0)
        {
            for (int i = 0; i < decks.Count; i++)
            {
                if (decks[i] != null && aCount <= decks[i].CardCount(aCardID))
                {
                    list.Add(decks[i].id);
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// 获取卡组被删除卡牌
    /// </summary>
    /// <param name="aCardID"></param>
    /// <returns></returns>
    public int[] CheckDeckCardOut(int[] aCardID)
    {
        // For each deck and each requested card the player owns, the owned copy count is passed to
        // the deck's CheckCardOut. Each deck id is added at most once. Card ids missing from cards
        // are skipped.
        List<int> list = new List<int>();
        if (decks != null && decks.Count > 0)
        {
            for (int i = 0; i < decks.Count; i++)
            {
                if (decks[i] != null)
                {
                    for (int j = 0; j < aCardID.Length; j++)
                    {
                        if (cards.ContainsKey(aCardID[j])){
                            // The cards dictionary is typed by interface, so this cast requires
                            // each owned entry to be a GameCard.
                            int count = ((GameCard)cards[aCardID[j]]).cardCount;
                            if (decks[i].CheckCardOut(aCardID[j], count) && !list.Contains(decks[i].id))
                            {
                                list.Add(decks[i].id);
                            }
                        }
                    }
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// 获取玩家体力数值
    /// </summary>
    /// <returns></returns>
    public int[] GetTicketCount()
    {
        // Slot 0 is the current ticket count and slot 1 is the Task value of the VIP row for the
        // player's VIP level, or 0 when GameLoader has no such row.
        int[] Arr = new int[2];
        Arr[0] = ticket;
        GameVIP Arr1 = GameLoader.Instance().GetVIPInstance(vipLevel);
        if (Arr1 != null)
        {
            Arr[1] = Arr1.Task;
        }
        else
        {
            Arr[1] = 0;
        }
        return Arr;
    }
}

public class GamePlot {
	public int mID;										// ID
	public int mType;									// 对话类型
	public bool mAutoNext;								// 自动播放
	public string [] mTalkData;							// 对话
	public string [] mViewData;						// 立绘
	public PlotViewUI.ViewType mViewType;				// 立绘到来方式
}

public class GameQuest {
	public int id;					// 任务ID
	public string name;				// 任务描述
	public string info;				// 描述信息
	public string uiImage;			// 图标信息
	public string uiEffect;			// 特效指向
	public int progress;			// 任务进度
	public int progressMax;			// 任务最大份进度
	public GameReward[] reward;		// 完成奖励
	public int param;               // 扩展参数

	public bool IsFinished
	{
		get
		{
			// A quest is finished only with positive progress that has reached progressMax. For
			// example, 3 of 3 is finished, while 0 of 0 is not because progress must be above
			// zero.
			if (progress <= 0 || progressMax > progress)
			return false;
			return true;
		}
	}
}

public class GameReward {
	public const int T_RESOURCE_RES = 1;	// 通类玩家资源
	public const int T_RESOURCE_CAR = 3;	// 通类角色卡牌
	public const int T_RESOURCE_MON = 4;	// 钱（蛮势力币）
	public const int T_RESOURCE_EXP = 5;	// 通类角色卡片 经验值
	public const int T_RESOURCE_CASH = 6;	// 点卷
	public const int T_RESOURCE_CPK = 8;	// 通类角色卡盒
	public const int T_RESOURCE_RPK = 9;	// 势力卡盒
	public const int T_RESOURCE_DECK = 10;	// 套牌奖励
	public const int T_RESOURCE_CB = 11;	// 卡背
	public const int T_RESOURCE_TICKET = 12;    // 体力券

	public const int RESOURCE_MAT_COUNT = 4;             // 玩家各资源枚举值

	public int rewardType;					// 奖励类型
	public int rewardSubtype;				// 奖励资源类型
	public int rewardAmount;				// 奖励数量
}

public class GameStranger {
	public long uId;		// 玩家ID
	public string name;		// 玩家名
	public int avatar;      // 玩家头像
	public int level;		// 玩家等级
	public int vip;			// VIP等级
	public int grade;		// 比军阶别
	public int friendCardTID;   // 好友卡ID
	public int status;		// 状态：1.离线，2.在线（红色），3.在线（绿色）
}

public class GameTips {
	public int weight;
	public string content;
}

public class GameVIP {
    public int Level;
    public string Icon;
    public float Exp;
    public float Cash;
    public int DeckMax;
    public int FriendMax;
    public int Shop;
    public int ShopRes;
    public int Task;
    public int FriendCardUse;
    public int FriendCardSet;
    public int FriendCardDailyMax;
    public int CardBack;
	public int UpdateExp;
}

public class HeroTemplate {
    public int id;		                // 角色ID
    public string name;	                // 角色名称 
    public string desc;	                // 角色描述
    public int[] skills;                // 拥有技能表以2进制表示 某位为1表示拥有此技能, 如[1]=1 表示拥有技能2
}

public class Mail
{
	public long sId;		// 邮件发送者
	public long tId;		// 邮件接收者
	public long uId;	    // 邮件唯一ID 
	public int type;		// 邮件主类型
	public int subType;     // 邮件子类型
    public string title;    // 邮件标题
	public string content;	// 邮件内容
	public int param1;		// 邮件 参数（0）
	public int param2;		// 邮件 参数（1）
	public long date;		// 邮件发送时间 
	public bool isOpen;		// 邮件是否打开过
	public GameReward[] packet;		// 邮件奖励
}

/// <summary>
/// One card instance in a match. The state field is a bit set, and these uses appear below: bits 1
/// to 8 must be non-zero for SetDenfence to act. Bit 16 is set for baseType 0 by CardToPermanent
/// and cleared by RemoveToken. Bit 32 marks defence. Bit 65536 marks an extra card that CardToPos
/// discards unless it goes to the creature row.
/// </summary>
public class MatchCard{
    // baseType values, as SM_PREPARESS shows them: creature, equipment, spell
    public enum CardType { RES = CardTemplate.TB1_CARD_CREATURE, HERO = CardTemplate.TB1_CARD_EQUIPMENT, SKILL = CardTemplate.TB1_CARD_SPELL }
    // state's low nibble holds the attacks left (SM_CREATURESTATE)
    public enum State { None = 0, MaskBattle = 0xF }
    public int matchId;     // 唯一ID   
    public int owner;       // 玩家所有者
    public CardTemplate cBase;  // 卡牌数据
    public List<MatchToken> tokens;
    public int cardPos;     // 卡牌位置 
    public int state;       // 状态
    public int attack;
    public int hp;          
    public int maxHp;
    public int cost;        // 消耗点 
    /// <summary>
    /// Blood token state is 0 for none, 1 when present at full hp, or 2 when present with its
    /// effect shown because hp is below maxHp. The id is the token whose effect is shown, or -1,
    /// and the count is how many are attached.
    /// </summary>
    private byte iBloodToken;
    private int iBloodTokenID;
    private byte iBloodTokenCount;
    /// <summary>
    /// Running sum of the values of tokens 1 and 2 whose srcType is not 1. Only the sign of the sum
    /// matters to SetBuffEffect.
    /// </summary>
    private short buffNum;
    private int iBuffTokenID;
    // ----------------------------------------
	public void TestInit(int m_id, int c_id, int p_id){
		// Full setup for a card id. If GameLoader has no template, it logs and returns before
		// tokens and the skill selection list are created.
		matchId = m_id;
		owner = p_id;
		cBase = GameLoader.Instance().GetGameCard(c_id);
        if(cBase == null) {
            Debug.Log(m_id + "//" + c_id + "/" + p_id );
            return;
        }

        // A template with baseType 0 and baseType1 1 starts flagged as an extra card.
        if(cBase.baseType == 0 && cBase.baseType1 == 1) {
            SetExtraCard(true);
        }

		tokens = new List<MatchToken>();
        cost = cBase.price;
        iCanSelSkill = new List<int>();
        iBloodToken = 0;
        iBloodTokenID = -1;
        iBloodTokenCount = 0;
        buffNum = 0;
        iBuffTokenID = 0;
	}

    public void TestInit(int m_id, int p_id){
        // Sets only the ids; no template, token list or cost is loaded.
        matchId = m_id;
        owner = p_id;
    }

    public void SetExtraCard(bool is_extra = true) {
        // The argument is not read; the extra-card bit 65536 is always set.
        state |= 65536;
    }

    /*
     *  卡牌的包装, 用于加余外的字段对卡片的控制
     *
     */
    public void CardToPermanent(ActionManager am){
        // Puts the card into play. It drops local tokens, queues a clear of shown tokens, and
        // restores cost. For baseType 0 it also sets bit 16 with a token of id 0 and adds each
        // skill's continuous effect. Attack and hp are then read from skill 0: val1 is attack and
        // val2 is both hp and maxHp.
        tokens.Clear();
        ClearContEff(am);

        cost = cBase.price;
        if(cBase.baseType < 2){
            if(cBase.baseType == 0) {
                state |= 16;
                AddContEff(0, 0, 0, am);
                CardToPermanentEff(am);
            }
            attack = cBase.skills[0].val1;
            hp = cBase.skills[0].val2;
            maxHp = cBase.skills[0].val2;
        }
    }

    public void CardToPermanentEff(ActionManager am) {
        // Skill i gets token id -1 - i, so skill 0 uses -1 and skill 2 uses -3. This keeps them
        // apart from id 0 used for the bit 16 token.
        for(int i = 0; i < cBase.skills.Length; i++) {
            int e_id = cBase.skills[i].GetSkillContEff();
            if(e_id >= 0) {
                AddContEff(-1 - i, e_id, 0, am);
            }
        }
    }

    /// <summary>
    /// Resets stats from the template, zeroes every state bit and drops tokens, then queues a reset
    /// after 0.1 seconds. The buff sum and blood token fields are left as they are.
    /// </summary>
    public void ClearCard(ActionManager am){
        if(cBase.baseType < 2){
            attack = cBase.skills[0].val1;
            hp = cBase.skills[0].val2;
            maxHp = cBase.skills[0].val2;
        }
        cost = cBase.price;

        state = 0;
        tokens.Clear();

        am.AddResetCard(matchId, this, 0.1f);
    }

    public void ClearEffState(ActionManager am) {
        // Same as ClearCard but attack and hp are kept.
        cost = cBase.price;

        state = 0;
        tokens.Clear();

        am.AddResetCard(matchId, this, 0.1f);        
    }

    public void AddContEff(int tId, int effId, int step, ActionManager am) {
        am.AddAddToken(matchId, tId, effId, step, 0f);
    }

    private void RemoveContEff(int tId, int effId, ActionManager am) {
        am.AddRemoveToken(matchId, tId, 0f);
    }

    private void ClearContEff(ActionManager am) {
        // Queued with a 0.001 second delay, which the token adds queued afterwards by
        // CardToPermanent (delay 0) are placed behind in the call order.
        am.AddClearToken(matchId, 0.001f);
    }

    /// <summary>
    /// Acts only when the sign of the buff sum changes, including to or from zero. It removes the
    /// old effect (151 if the old sum was positive, 152 if negative), then adds the effect for the
    /// new sign. For example, going from 2 to -1 swaps 151 for 152, while going from 2 to 3 does
    /// nothing.
    /// </summary>
    private void SetBuffEffect(short buff, short o_buff, int token_id, ActionManager am) {
        if(buff == 0 && o_buff != 0 ||
            buff > 0 && o_buff <= 0 ||
            buff < 0 && o_buff >= 0) {
            if(o_buff > 0) {
                RemoveContEff(iBuffTokenID, 151, am);
            } else if(o_buff < 0) {
                RemoveContEff(iBuffTokenID, 152, am);
            }
            if(buff == 0) {
                iBuffTokenID = 0;
                return ;
            } else {
                // The effect is attached to the given token id. Without one, it uses the first
                // token with id 1 or 2 whose srcType is not 1.
                if(token_id != 0) {
                    iBuffTokenID = token_id;
                } else {
                    for(int i = 0; i < tokens.Count; i++) {
                        if(tokens[i].srcType == 1) {
                            continue;
                        }
                        if(tokens[i].token.id == 1 || tokens[i].token.id == 2) {
                           iBuffTokenID = tokens[i].matchId; 
                           break;
                        }
                    }
                }
            }
            if(buff > 0) {
                AddContEff(iBuffTokenID, 151, 0, am);
            } else if (buff < 0){
                AddContEff(iBuffTokenID, 152, 0, am);
            }
        }
        return ;        
    }

    public void AddToken(int token, int val, int time, int srcType, int match_id, int skill, ActionManager am){
        // Token 6 is never stored; it only calls RemoveToken with match id 0. Token 38 hides the
        // effects of any 24 tokens but keeps them in the list. Token 24 also drops defence. Tokens
        // 23, 1 and 2 are stored without the generic effect add at the end.
        MatchToken o_token = new MatchToken(token, srcType, val, time, match_id, skill);

        if(token == 6) {
            RemoveToken(0, 0, am);
            return;
        }
        if(token == 38){
            for(int i = 0; i < tokens.Count; i++) {
                if(tokens[i].token.id == 24) {
                    RemoveContEff(tokens[i].matchId, tokens[i].token.effSet, am);
                }
            }
        }
        if(token == 24) {
            
            // XOR here only clears bit 32 because the bit was just checked as set.
            if ((state & 32) != 0) {
                state ^= 32;
                am.AddSetCardDefence(matchId, false, 0f);
            }
        } else if(token == 23) {
            // If the card is already damaged, the blood effect shows at once; otherwise
            // CheckBloodToken shows it later when hp falls.
            if(hp < maxHp){
                iBloodToken = 2;
                AddContEff(o_token.matchId, o_token.token.effSet, 0, am);
            } else {
                iBloodToken = 1;
            }
            iBloodTokenID = match_id;
            iBloodTokenCount++;
            tokens.Add(o_token);

            return;
        } else if(token == 1 || token == 2){
            bool first = true;
            // The show effect plays only for the first token from this srcType and skill pair, so
            // repeated buffs from one source animate once.
            for(int i = 0; i < tokens.Count; i++) {
                if(tokens[i].srcType == srcType &&
                    tokens[i].tokenSkill == skill) {
                    first = false;
                    break;
                }
            }
            if(first){
                am.AddShowEffect(srcType, matchId, skill, 3, 0f);
            }
            if(srcType != 1) {
                short o_buff = buffNum;
                // The value is cast to short, matching the buffNum field.
                buffNum += (short)val;
                SetBuffEffect(buffNum, o_buff, match_id, am);
            }
            tokens.Add(o_token);

            return;
        }
        tokens.Add(o_token);
        AddContEff(match_id, o_token.token.effSet, 0, am);
        return ;
    }

    public void CheckBloodToken(ActionManager am) {
        // Call after hp or maxHp changes so the blood effect 206 follows the damage state. For
        // example, hp 3 of 5 in state 1 moves to state 2 and adds the effect; healing back to 5
        // reverses it.
        if(iBloodToken == 1 && hp < maxHp) {
            iBloodToken = 2;
            AddContEff(iBloodTokenID, 206, 0, am);
        } else if (iBloodToken == 2 && hp >= maxHp) {
            iBloodToken = 1;
            RemoveContEff(iBloodTokenID, 206, am);
        }
    }

    public void RemoveToken(int src, int match_id, ActionManager am){
        // Match id 0 while bit 16 is set only removes the token that CardToPermanent added and
        // returns; no listed token is touched.
        if(match_id == 0 && (state & 16) == 16) {
            state ^= 16;
            RemoveContEff(0, 0, am);
            return ;
        }
        List<MatchToken> sel = new List<MatchToken>();
        // Decremented for each removed 38 token and incremented for each 38 token that stays. If
        // it ends below zero and 24 tokens exist, their effects, hidden when a 38 arrived, are
        // shown again. For example, one 38 removed with none left gives -1.
        int count = 0;

        for(int i = 0; i < tokens.Count; i++){
            if(tokens[i].token.id == 24){
                sel.Add(tokens[i]);
            }
            if(tokens[i].matchId == match_id){
                if(tokens[i].token.id == 38) {
                    count--;
                } else if(tokens[i].token.id == 23) {
                    // When the last blood token goes, its effect and state are cleared. Otherwise
                    // the tracked id is either reset to -1, if this was the tracked token, or
                    // moved to this token's id.
                    iBloodTokenCount--;
                    if(iBloodTokenCount <= 0) {
                        iBloodTokenCount = 0;
                        if(iBloodToken == 2) {
                            RemoveContEff(iBloodTokenID, 206, am);
                        }
                        iBloodTokenID = -1;
                        iBloodToken = 0;
                    }
                    else if(tokens[i].matchId == iBloodTokenID) {
                        iBloodTokenID = -1;
                    } else {
                        iBloodTokenID = tokens[i].matchId;
                    }
                }
                if(tokens[i].token.id == 1 ||
                    tokens[i].token.id == 2) {
                    if (tokens[i].srcType != 1) {
                        short o_buff = buffNum;
                        buffNum -= tokens[i].tokenValue;
                        SetBuffEffect(buffNum, o_buff, 0, am);
                    }
                } else {
                    RemoveContEff(tokens[i].matchId, tokens[i].token.effSet, am);
                }

                tokens.RemoveAt(i);
                // Stepping back after RemoveAt keeps the next token from being skipped, so every
                // token with this match id is removed.
                i--;
            } else if(tokens[i].token.id == 38) {
                count++;
            }
        }
        if(sel.Count > 0 && count < 0){
            foreach(MatchToken item in sel) {
                AddContEff(item.matchId, item.token.effSet, 0, am);
            }
        }
    }

    public bool SetDenfence(){
        bool ret = false;
        // Needs one of the low four state bits (attacks left, per the State enum) and bit 16
        // clear. Tokens 5, 9 or 15 prevent defence. A 24 token seen before any 38 also prevents
        // it; a 38 anywhere cancels that. For example, [24] gives false, while [38, 24] or [24,
        // 38] set bit 32 and give true.
        if((state & (1 | 2 | 4 | 8)) > 0 && (state & 16) == 0) {
            bool b_denfence = false;
            bool b_iden = true;
            for(int i = 0; i < tokens.Count; i++) {
                if(tokens[i].token.id == 5) {
                    return false;
                } else if(tokens[i].token.id == 9) {
                    return false;
                }else if(tokens[i].token.id == 15){
                    return false;
                }else if(tokens[i].token.id == 24) {
                    if(b_iden){
                        b_denfence = true;
                    }
                } else if(tokens[i].token.id == 38) {
                    b_denfence = false;
                    b_iden = false;
                }
            }
            if(!b_denfence) {
                state |= 32;
                ret = true;
            }
        }
        return ret;
    }

    public bool ClearDenfence(){
        if((state & 32) != 0) {
            state ^= 32;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Indices into cBase.skills that passed the last check, with iSelSkill as the cursor into this
    /// list (-1 when empty). CanAct and CanCast fill it; GetSelSkill, NextSkill and FirstSkill read
    /// or move the cursor.
    /// </summary>
    List<int> iCanSelSkill;
    int iSelSkill = -1;

    private void CastSkillTest(BaseMatchEngine engine, int p_id, int add_r, MatchSkill.CAST_ATT_TYPE ca_type) {
        iCanSelSkill.Clear();
        iSelSkill = -1;
        // The scan always starts at skill 0; add_r is only passed on to ValidCastSkill. A valid
        // skill with bitData[1] equal to 16 ends the scan if some skill was already accepted.
        for(int i = 0; i < cBase.skills.Length; i++) {
            if(cBase.skills[i].ValidCastSkill(engine, p_id, add_r, matchId, ca_type)) {
                if(cBase.skills[i].bitData[1] == 16 && iCanSelSkill.Count > 0){
                    break;
                }
                iCanSelSkill.Add(i);
                if(iSelSkill < 0){
                    iSelSkill = 0;
                }
            }
        }
    }

    public int CanAct(BaseMatchEngine engine, int p_id) {
        iCanSelSkill.Clear();
        iSelSkill = -1;

        // Cards with baseType 2 and baseType1 2 never act.
        if(cBase.baseType == 2 && cBase.baseType1 == 2){
            return 0;
        }
        bool b_denfence = false;
        int add_r = 0;
        bool b_iden = true;
        int m_range = cBase.skills.Length;

        // Token 13 on a baseType 0 card skips skill 0, which is the only index checked as an
        // attack. Tokens 42 or 34 limit a baseType 0 card to skill 0 and stop any other card. With
        // both 13 and 42 on a baseType 0 card the range is empty, so the result is 0.
        for(int i = 0; i < tokens.Count; i++) {
            if(tokens[i].token.id == 24) {
                if(b_iden) {
                    b_denfence= true;
                }
            } else if(tokens[i].token.id == 13) {
                if(cBase.baseType == 0) {
                    add_r = 1;
                }
            } else if(tokens[i].token.id == 38) {
                b_denfence = false;
                b_iden = false;
            }else if(tokens[i].token.id == 42 || tokens[i].token.id == 34) {
                if(cBase.baseType == 0) {
                    m_range = 1;
                } 
                else {
                    return 0;
                }
            }
        }
        if(b_denfence) {
            return 0;
        }
        for(; add_r < m_range; add_r++) {
            MatchSkill.CAST_ATT_TYPE att_type = MatchSkill.CAST_ATT_TYPE.SKT_SKILL;
            if(add_r == 0) {
                att_type = MatchSkill.CAST_ATT_TYPE.SKT_ATT;
            } 
            if(cBase.skills[add_r].ValidActSkill(engine, p_id, matchId, att_type)) {
                if(cBase.skills[add_r].bitData[1] == 16 && iCanSelSkill.Count > 0){
                    break;
                }
                iCanSelSkill.Add(add_r);
            }
        }
        if(iCanSelSkill.Count > 0) {
            iSelSkill = 0;
        }
        return iCanSelSkill.Count;
    }

    public bool CanCast(BaseMatchEngine engine, int pId) {
        // pId must be a valid index into engine.iPlayers.
        MatchPlayer match_p = engine.iPlayers[pId];
        if(cost > match_p.playerMp) {
            return false;
        }
        int add_r = 0;
        MatchSkill.CAST_ATT_TYPE att_type = MatchSkill.CAST_ATT_TYPE.SKT_CAST_PERMANENT;
        if(cBase.baseType == 0) {
            // Five creatures already on the board block another baseType 0 card.
            if(match_p.playerCreaters.Count >= 5) {
                return false;
            }
        } else if(cBase.baseType == 1) {
            
        } else if(cBase.baseType == 2) {
            // Enchant and trap cards return true when their row has room, without refreshing the
            // skill list. When the row is full they fall through to the skill check as a permanent
            // cast.
            if(cBase.baseType1 == 0) {
                if(match_p.playerEnchants.Count < engine.iEnchantMax) {
                    return true;
                }
            } else if(cBase.baseType1 == 1) {
                if(match_p.playerTraps.Count < engine.iTrapMax) {
                    return true;
                }
            } else {
                att_type = MatchSkill.CAST_ATT_TYPE.SKT_SKILL;
                add_r = 1;
            }
        }
        CastSkillTest(engine, pId, add_r, att_type);
        return iSelSkill >= 0;
    }

    public int GetSkillCount() {
        return iCanSelSkill.Count;
    }

    public bool IsNotLastSkill() {
        // True while NextSkill can still advance.
        return iSelSkill < iCanSelSkill.Count - 1;
    }

    public MatchSkill GetSelSkill() {
        // Both the cursor and the stored skill index are checked; on failure it logs and returns
        // null.
        if(iSelSkill < 0 || iSelSkill >= iCanSelSkill.Count) {
            Debug.Log("MatchId:" + matchId + "/Cardid:" + cBase.id);
            Debug.LogError("Select error: iSelSkill = " + iSelSkill + "; Skill count: " + iCanSelSkill.Count);
            return null;
        }
        if(iCanSelSkill[iSelSkill] < 0 || iCanSelSkill[iSelSkill] >= cBase.skills.Length) {
            Debug.LogError("Select error: skillNo = " + iCanSelSkill[iSelSkill]);
            return null;
        }
        return cBase.skills[iCanSelSkill[iSelSkill]];
    }

    public bool NextSkill() {
        if(iSelSkill < iCanSelSkill.Count - 1) {
            iSelSkill++;
            return true;
        }
        return false;
    }

    public void FirstSkill(){
        // Sets the cursor to 0 even when the list is empty, so GetSelSkill would then return null.
        iSelSkill = 0;
    }

    public int GetAttackTagetFlag() {
        // The first token 3 or 26 in list order decides the result (0 or 2); otherwise 1.
        for(int i = 0; i < tokens.Count; i++) {
			if(tokens[i].token.id == 3) {
				return 0; 
			}else if(tokens[i].token.id == 26) {
				return 2;
			}	
        }
        return 1;
    }
    
    
    public int GetAttackFlag(){
        int aggroFlag = 1;  // 攻击对象，0 神官、圣骑， 1 普通，2， 潜行， 3 嘲讽

        // Token 15 returns 0 at once. Token 9 sets 3 and cannot be lowered by a later 5, but it
        // does override an earlier 5. For example, [5, 9] and [9, 5] both give 3, while [5] gives
        // 0. A defending card with no such token gives 2.
        for(int i = 0; i < tokens.Count; i++) {
            if(tokens[i].token.id == 9) {
                aggroFlag = 3;
            } else if(tokens[i].token.id == 15) {
                return 0;
            } else if(tokens[i].token.id == 5 && aggroFlag < 3) {
                aggroFlag = 0;
            }
        }
        if((state & 32) == 32
            && aggroFlag == 1) {
            aggroFlag = 2;
        }
        return aggroFlag;
    }
}

/// <summary>
/// One side of a match. Its cards are kept in zone lists, and each card's cardPos packs the player
/// id from bit 16, the zone from bit 9 and the index in the low 9 bits. Player tokens change hand
/// costs and attack rights.
/// </summary>
public class MatchPlayer{
    // BaseMatchEngine.iCastType: 0 a card from the hand, 2 a board card's skill
    public enum CastType { CARD = 0, SKILL = 2 }
    public long uId;
    public int playerId;            // 玩家id 
    public int matchId;             // 玩家 ID
    public int playerHp;
    public int playerMaxHp;         // 玩家血上限
    public int playerMp;            // 玩家能量
    public int playerMaxMp;         // 玩家能量上限
    public int playerAtt;           // 玩家战端是否可用
    public int playerLadder;        // 玩家战力值
    public string playerName;       // 玩家名称
    public MatchPlayerSkill playerSkill;        // 玩家战技
    public int playerAvatar;        // 玩家头像
    public int playerHero;          // 玩家的英雄  
    public int playerType;          // 玩家类型
    public int playerCardBack;      // 玩家卡背
    public int playerFlags;          // 是否可攻击
    public List<int> playerDecks;      //玩家牌堆的数据
    public List<MatchCard> playerHands;        //玩家手牌
    public List<MatchCard> playerCreaters;     //玩家生物牌
    public List<MatchCard> playerEnchants;     //玩家魔法牌  
    public List<MatchCard> playerEquipmets;    //玩家装备牌
    public List<MatchCard> playerTraps;        //玩家陷阱牌
    public List<MatchCard> playerGraveyades;   //玩家墓地牌
    public List<MatchCard> playerOutcards;        //玩家除外卡组
    /// <summary>
    /// Indexed by zone number 1 to 7, as the constructor assigns; CardToPos indexes it with the
    /// E_POS value directly.
    /// </summary>
    public List<MatchCard>[] playerCards;     //卡片的引用，用于索引
    public int playerAllay;
    public List<MatchToken> tokens;
    public MatchPlayer(int card_count){
        playerCreaters = new List<MatchCard>();
        playerDecks = new List<int>();
        // The deck starts as the indices 0 to card_count - 1; drawing always removes index 0.
        for(int i = 0; i < card_count; i ++){
            playerDecks.Add(i);
        }
        tokens = new List<MatchToken>();
        playerEnchants = new List<MatchCard>();
        playerEquipmets = new List<MatchCard>();
        playerGraveyades = new List<MatchCard>();
        playerHands = new List<MatchCard>();
        playerTraps = new List<MatchCard>();
        playerOutcards = new List<MatchCard>();
        playerCards = new List<MatchCard>[8];
        playerCards[1] = playerHands;
        playerCards[2] = playerCreaters;
        playerCards[3] = playerEquipmets;
        playerCards[4] = playerEnchants;
        playerCards[5] = playerTraps;
        playerCards[6] = playerGraveyades;
        playerCards[7] = playerOutcards;

        playerFlags = 1;
    }

    public void SetPlayerType(int type) {
    }

    /*
    * 增加的一张牌
    */
    public void CreatExtra(MatchCard card){
        // For player 1 and a hand of 3 cards, the position is 65536 + 512 + 3 = 66051, meaning
        // zone 1 and index 3.
        card.cardPos = (playerId << 16) + (1 << 9) + playerHands.Count;
        playerHands.Add(card);
    }

    /* 
     * 检查卡片花费
     * */
    public void HandCostCheck(MatchCard card, ActionManager am) {
        // Recomputes cost from the template price plus every 10 or 22 token whose type, converted
        // from tokenTime, matches the card's baseType. For example, price 3 with one matching
        // token of -1 gives 2. An action is queued only if the cost changed.
        int nCost = card.cBase.price;
        for(int i = 0; i < tokens.Count; i++) {
            if(tokens[i].token.id == 10 || tokens[i].token.id == 22) {
                if(card.cBase.baseType == CardTemplate.S2CBaseType1(tokens[i].tokenTime)) {
                    nCost += tokens[i].tokenValue;
                }
            }
        }
        if(nCost != card.cost){
            card.cost = nCost;
            am.AddCardCost(card.matchId, nCost, 0f);
        }
    }

    /*
     *   牌堆抽牌
     *   Parameter:
     *   @card {MatchCard} 被抽的卡片数据 
     * */
    public void DrawCard(MatchCard card){
        // The deck must be non-empty; the given card is placed in the hand whatever deck entry is
        // removed.
        playerDecks.RemoveAt(0);
        card.cardPos = (playerId << 16) + (1 << 9)  + playerHands.Count;
        playerHands.Add(card);
    }

    /*
     *  从牌堆到特定的区域的移动
     */
    public void DeckToPos(MatchCard card, int pos){
        playerDecks.RemoveAt(0);
        card.cardPos = (playerId << 16) + (pos << 9) + playerCards[pos].Count;
        playerCards[pos].Add(card);
    }

    /*
    *
    *  Description: 移除玩家区域的一张牌
    */
    MatchCard RemovePos(int zPos, int cPos)
    {
        // After removal, later cards in the zone shift down one slot and get their index and zone
        // bits rewritten, so their cardPos stays equal to their list position. Removing index 1
        // from three cards turns old index 2 into 1.
        MatchCard ret = playerCards[zPos][cPos];
        playerCards[zPos].RemoveAt(cPos);
        for(int i = cPos; i < playerCards[zPos].Count; i++)
        {
            playerCards[zPos][i].cardPos = (playerCards[zPos][i].cardPos & (0xffff << 12)) 
                + (zPos << 9) + i;
        }
        return ret;
    }

    /*
     *  将选择出的卡牌添加到特定区域
     */
    public bool CardToPos(int card_pos, BaseMatchEngine.E_POS pos, MatchPlayer player = null) {
        if(player == null) {
            player = this;    
        }
		// For example, 66051 & 0x0fff is 515, so the zone is 515 >> 9 = 1 and the index is 515 &
		// 511 = 3.
		int zPos = (card_pos & 0x0fff) >> 9;
        int cPos = card_pos & 511;
        // 拿到卡片放到指定位置
        MatchCard card = RemovePos(zPos, cPos);
        // An extra card leaving for any zone but the creature row has already been removed and is
        // not added anywhere; true tells the caller so.
        if((card.state & 65536) != 0 && pos != BaseMatchEngine.E_POS.E_POS_CREATURE) {
            return true;
        }
        // The card may move to another player's zone; their id, the target zone and the new index
        // replace the old position bits.
        card.cardPos = (card.cardPos & 0x0ff0f000) + (player.playerId << 16) + ((int)pos << 9) + player.playerCards[(int)pos].Count;
        player.playerCards[(int)pos].Add(card);
        return false;
    }

    /*
     *  增加player token
     * */
    public void AddToken(int token, int val_c, int val_t, int src, int m_id, int skill_id, ActionManager am) {
        MatchToken o_token = new MatchToken(token, src, val_c, val_t, m_id, skill_id);
        tokens.Add(o_token);
        
        // Tokens 10 and 22 adjust the cost of matching hand cards at once. Cards drawn later get
        // the same change through HandCostCheck.
        if(token == 10 || token == 22) {
            foreach(MatchCard item in playerHands) {
                if(item.cBase.baseType == CardTemplate.S2CBaseType1(val_t)) {
                    item.cost += val_c;
                    am.AddCardCost(item.matchId, item.cost, 0f);
                }
            }
        }
        else if(token == 38){
            // Token 38 queues removal of the shown effect of every player 24 token, and token 24
            // shows effect 215, on the player's match id.
            for(int i = 0; i < tokens.Count; i++) {
                if(tokens[i].token.id == 24) {
                    am.AddRemoveToken(matchId, tokens[i].matchId, 0f);
                }
            }
        } else if (token == 24) {
            am.AddAddToken(matchId, o_token.matchId, 215, 0, 0f);
        }
    }

    /*
     * player token remove  
     * */
    public void RemoveToken(int token_m_id, ActionManager am){
        // Removes every token with this match id, undoing the cost change of 10 and 22 tokens on
        // the current hand.
        for(int i = 0; i < tokens.Count; i++) {
            if(tokens[i].matchId == token_m_id){
                if(tokens[i].token.id == 10 || tokens[i].token.id == 22) {
                    foreach(MatchCard item in playerHands) {
                        if(item.cBase.baseType == CardTemplate.S2CBaseType1(tokens[i].tokenTime)) {
                            item.cost -= tokens[i].tokenValue;
                            am.AddCardCost(item.matchId, item.cost, 0f);
                        }
                    }
                }
                tokens.RemoveAt(i);
                i--;
            }
        }
    }

    /*
     * 检查player是否可以攻击
     * */
    public bool GetCanAttack(){
        // Needs one of the low four flag bits and playerAtt above zero. A 24 token always blocks
        // attack. A 13 token blocks unless any 38 token is present, since 38 clears the bit and
        // stops later 13 tokens from setting it.
        if((playerFlags & 15) <= 0){
            return false;
        }
        if(playerAtt <= 0){
            return false;
        }
        uint state = 0;
        bool first = true;

        for(int i = 0; i < tokens.Count; i++) {
            if(tokens[i].token.id == 13) {
                if(first) {
                    state|= 8192u;
                }
            } else if(tokens[i].token.id == 24) {
                state|= 16777216u;
            } else if(tokens[i].token.id == 38) {
                state &= ~8192u;
                first = false;
            }
        }
        if(state != 0){
            return false;
        }
        return true;
    }

    /*
     * 设置当前player可攻击状态
     * */
    public void SetCanAttack(int state){

        // A positive value ORs its bits in. Zero or a negative value masks with 2147483632, which
        // clears the low four bits and the sign bit.
        if(state > 0){
            playerFlags |= state;
        } else {
            playerFlags &= 2147483632;
        }
    }

    public int GetAttackTagetFlag() {
        // As for cards, the first token 3 or 26 decides the target flag; otherwise 1.
        for(int i = 0; i < tokens.Count; i++) {
			if(tokens[i].token.id == 3) {
                return 0;
            } else if(tokens[i].token.id == 26) {
                return 2;
            }   
        }
        return 1;
    }
}

public class MatchPlayerSkill {
    public CardTemplate skillBase;
    public int actCount;
}
