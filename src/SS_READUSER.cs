/*
 * Loads the player's full profile from a protobuf reply, writing straight into the controller's
 * playerData while the packet is decoded. On a zero status it copies identity, currencies, VIP and
 * ladder data. It then rebuilds card backs, resources, heroes, card packs, tutorial steps, friend
 * card and login info, and sets billing and server time. The hero entries also decide
 * iHeroCompSet, which RunImpl uses to call ReloadHeroInfo; a nonzero status goes to OnNetError.
 */
using UnityEngine;
using System.Collections.Generic;

public class SS_READUSER : BaseServerPacket
{
    public const int opCode = 1003;
    public const string opCommand = "loadUser";

    public int succ;

    /// <summary>
    /// 0 means no flagged hero, 1 a nonzero hero with null skills, and 2 a nonzero hero that
    /// arrived with an empty skill list; only 2 makes RunImpl reload hero info.
    /// </summary>
    private int iHeroCompSet;

    public SS_READUSER(IPacketReader reader)
    {
        message.Message protoMsg = ((ProtoPacketReader)reader).GetProto() as message.Message; 
        this.succ = protoMsg.succ;
        if (succ == 0)
        {
            GamePlayer playerData = BaseGameEngine.GetController().playerData;
            playerData.isReady = true;
            playerData.uId = protoMsg.uid;
            playerData.name = protoMsg.p_string_1;
            playerData.avatar = protoMsg.p_int_1;
            // The 64-bit money and gold values are cast to int, so values beyond the int range
            // wrap.
            playerData.money = (int)protoMsg.p_ll_1;
            playerData.gold = (int)protoMsg.p_ll_2;
            playerData.ticket = protoMsg.instance_ticket;
            playerData.vipLevel = protoMsg.p_int_2;
            playerData.vipExp = protoMsg.p_int_3;

            if(protoMsg.ladder_info != null)
            {
                playerData.ladderVersion = protoMsg.ladder_info.ladder_version;
                playerData.ladderGrade = protoMsg.ladder_info.ladder_grade;
                playerData.ladderLevel = protoMsg.ladder_info.ladder_level;
                playerData.ladderWinStreak = protoMsg.ladder_info.cwins;
                playerData.ladderHideScore = protoMsg.ladder_info.score;
                playerData.ladderRanked = protoMsg.ladder_info.ladder_rank;

                // OnGetLadderRank is requested only when ladder_info is present and ladderGrade is
                // 1 or lower.
                if (playerData.ladderGrade <= 1)
                {
                    BaseGameEngine.GetController().OnGetLadderRank();
                }
            }

            // Clearing keeps the existing list object rather than swapping in a new one.
            if (playerData.cardBacks != null)
            {
                playerData.cardBacks.Clear();
            }
            else
            {
                playerData.cardBacks = new List<int>();
            }
            for (int i = 0; i < protoMsg.card_backs.Count; ++i)
            {
                playerData.cardBacks.Add(protoMsg.card_backs[i]);
            }

            playerData.selectedCardBack = protoMsg.selected_card_back;

            // Resources start from a new four-slot array of zeros before the rewards are applied.
            playerData.playResouce = new int[4];
            for (int i = 0; i < 4; ++i )
            {
                playerData.playResouce[i] = 0;
            }
            for (int i = 0; i < protoMsg.reward.Count; ++i )
            {
                GameReward gr = new GameReward();
                gr.rewardType = protoMsg.reward[i].reward_type;
                gr.rewardSubtype = protoMsg.reward[i].reward_subtype;
                gr.rewardAmount = protoMsg.reward[i].reward_amount;
                BaseGameEngine.GetController().OnResourceChange(gr);
            }

            if (playerData.heroInfo != null)
            {
                playerData.heroInfo.Clear();
            }
            else
            {
                playerData.heroInfo = new Dictionary<int, GameHero>();
            }

            iHeroCompSet = 0;

            for (int i = 0; i < protoMsg.hero_info.Count; ++i)
            {
                GameHero hero = new GameHero();
                hero.heroId = protoMsg.hero_info[i].hero_id;
                hero.heroLevel = protoMsg.hero_info[i].hero_level;
                hero.heroExp = protoMsg.hero_info[i].hero_exp;
                hero.winCount = protoMsg.hero_info[i].win_count;
                hero.loseCount = protoMsg.hero_info[i].lose_count;
                hero.drawCount = protoMsg.hero_info[i].draw_count;
                hero.heroSkills = protoMsg.hero_info[i].skills;
                
                // Null skills on a nonzero hero set 1 only while nothing is set yet. An empty list
                // on a nonzero hero becomes null and sets 2, which later entries cannot lower, so
                // null-then-empty ends at 2. Hero id 0 leaves the flag alone.
                if(hero.heroSkills == null)
                {
                    if (iHeroCompSet == 0 && hero.heroId!=0)
                    {
                        iHeroCompSet = 1;
                    }
                }
                else if (hero.heroSkills.Count == 0 && hero.heroId != 0)
                {
                        hero.heroSkills = null;
                        iHeroCompSet = 2;                    
                }
                // Dictionary.Add throws if two entries share a heroId.
                BaseGameEngine.GetController().playerData.heroInfo.Add(hero.heroId, hero);

                // tLevel only rises here: with hero levels 2 and 3 and a prior tLevel of 0 it
                // becomes 3, and the floor below then lifts it to 5.
                if (hero.heroLevel > BaseGameEngine.GetController().playerData.tLevel)
                {
                    BaseGameEngine.GetController().playerData.tLevel = hero.heroLevel;
                }
            }
            if (BaseGameEngine.GetController().playerData.tLevel < 5)
            {
                BaseGameEngine.GetController().playerData.tLevel = 5;
            }

            //卡包狀態
            BaseGameEngine.GetController().playerData.cardPackges = new int[8];
            // Only citems with reward_type 8 are stored, indexed by subtype minus one, so subtype
            // 2 with amount 4 sets cardPackges[1] to 4. A subtype outside 1 to 8 throws, and
            // unlisted packs stay 0.
            for (int i = 0; i < protoMsg.citems.Count; ++i )
            {
                if (protoMsg.citems[i].reward_type == 8)
                {
                    BaseGameEngine.GetController().playerData.cardPackges[(protoMsg.citems[i].reward_subtype-1)] = protoMsg.citems[i].reward_amount;
                }
            }

            //新手教學紀錄
            for (int i = 0; i < protoMsg.guide_step_record.Count; ++i)
            {
                // Steps are copied by position into the existing playerStep array, which must be
                // at least as long as the record; slots past the record keep their old values.
                BaseGameEngine.GetController().playerData.playerStep[i] = protoMsg.guide_step_record[i];
            }

            if (protoMsg.friend_card_info != null)
            {
                //友情牌
                playerData.friendCard.cardID = protoMsg.friend_card_info.card_id;
                playerData.friendCard.cardPoint = protoMsg.friend_card_info.card_point;
                playerData.friendCard.cardPointDaily = protoMsg.friend_card_info.card_point_today;
                playerData.friendCard.resetTime = protoMsg.friend_card_info.next_available_reset_time;
                playerData.friendCard.serviceTime = protoMsg.friend_card_info.server_time_stamp;
            }
            //每日簽到
            if (protoMsg.login_info != null)
            {
                playerData.loginType = protoMsg.login_info.login_prize_type;
                playerData.loginTotialDays = protoMsg.login_info.total_login_days;
                // daily_login is copied only while loginCount is zero or more; a negative
                // loginCount keeps its value.
                if (playerData.loginCount >= 0)
                {
                    playerData.loginCount = protoMsg.login_info.daily_login;
                }
            }

            BaseGameEngine.GetController().billController.randNum = protoMsg.billing_n;
            
            playerData.downloadPackage = protoMsg.resource_pack_record;

            BaseGameEngine.GetController().ServiceTime = protoMsg.server_time_stamp;
        }
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        return new SS_READUSER(reader);
    }

    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine engine)
    {
        if (succ == 0)
        {
            if (iHeroCompSet == 2)
            {
                BaseGameEngine.GetController().ReloadHeroInfo();
            }
        }
        else
        {
            BaseGameEngine.GetController().OnNetError(succ);
        }
    }
}
