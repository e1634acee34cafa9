/*
 * Data classes for owned cards, compose recipes, decks, events and friends, only a few of which
 * carry logic. GameComposeFormat counts how many of a given card a recipe asks for. GameDeck
 * counts and trims copies of a card in its list. GameEvent reports completion and formats its step
 * text, looking up a story instance name through GameLoader for one event id.
 */
using System.Collections.Generic;

/// <summary>
/// 卡牌数据接口.
/// </summary>
public class GameCard : IDataCardContain
{

	public int card_id;
	public byte cardCount;
	public bool cardNew;

	public int GetCardTempId() { return card_id; }

}

public class GameComposeFormat : IDataCardContain
{
    public int formatID;
    public int resultCardTId;

	public GameReward[] requestItem;
	public int friendCardTimes;
	public bool isNeedShare;
	
    public int GetCardTempId() { return resultCardTId; }

    /// <summary>
    /// Sums the amounts of request entries with rewardType 3 whose subtype is aId; entries
    /// {3,101,2} and {3,101,1} give 3 for aId 101, and a null or empty request list gives 0.
    /// </summary>
    public int GetRequestCardCount(int aId)
    {
    	int count = 0;
    	if(requestItem != null && requestItem.Length> 0)
    		for (int i=0; i<requestItem.Length; i++)
    		{
    			if (requestItem[i] != null&&
					requestItem[i].rewardType == 3 &&
					requestItem[i].rewardSubtype == aId)
    				count += requestItem[i].rewardAmount;
    		}
    	return count;
    }

}

public class GameDeck 
{
	public const int VALID_NOT_OPEN = 1;
	public const int VALID_EMPTY = 2;
	public const int VALID_ERROR = 3;
	public const int VALID_OK = 0;
	public enum VALID_STATE {
		VS_OK = VALID_OK,
		VS_NOT_AVALABLE = VALID_NOT_OPEN,
	}

	public int id;
	public string name;
	public int hero;
	public List<int> cards;
	
	public int validState;

    public int CardCount(int aID)
    {
        int count = 0;
        if (this.cards != null && this.cards.Count > 0)
        {
            for (int i = 0; i < this.cards.Count; i++)
            {
                if (this.cards[i] == aID)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Walks the list from the end, keeps the first aCount copies of aID it meets and removes every
    /// earlier one; returns true if anything was removed. With cards {5, 7, 5, 5}, aID 5 and aCount
    /// 1, the last 5 is kept and the result is {7, 5}.
    /// </summary>
    public bool CheckCardOut(int aID, int aCount)
    {
        bool ret = false;
        int tCount = 0;
        for (int i = this.cards.Count - 1; i >= 0; i--)
        {
            if (this.cards[i] == aID)
            {
                if (tCount >= aCount)
                {
                    this.cards.RemoveAt(i);
                    ret = true;
                    continue;
                }
                else
                {
                    tCount++;
                }
            }
        }
        return ret;
	}

}

public class GameEvent
{
    public int id;
    public string name;
    public string info;
    public long showTime;
    public long startTime;
    public long closeTime;
    public string uiImage;
    public string uiEffect;
    public int progress;
    public int progressMax;
    public int step;
    public int stepMax;
    public int[] stepProgressMax;
    public GameReward[][] reward;

    public int param;
    public int[] stepParamMax;

    /// <summary>
    /// True only when stepMax is positive and step has reached it; a stepMax of 0 or less never
    /// finishes.
    /// </summary>
    public bool IsFinished
    {
        get
        {
            if (this.stepMax <= 0 || this.stepMax > this.step)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public string ShowCurrentInfo()
    {
        return ShowInfo(step);
    }

    /// <summary>
    /// Formats info with the step's progress target; a null stepProgressMax or a step past its end
    /// returns info unchanged. Event id 11 also passes, as the second argument, the name of the
    /// story instance whose id is stepParamMax[aStep]; that name is empty when the instance is not
    /// loaded or the step is past stepParamMax.
    /// </summary>
    public string ShowInfo(int aStep)
    {
        string ret = string.Empty;
        if (stepProgressMax != null && aStep < stepProgressMax.Length )
        {
            if (id == 11)
            {
                string temp = string.Empty;
                if (aStep < stepParamMax.Length)
                {
                    BaseGameInstance bgi = GameLoader.Instance().GetStoryInstance(stepParamMax[aStep]);
                    if (bgi != null)
                    {
                        temp = bgi.name;
                    }
                }
                ret = string.Format(info, stepProgressMax[aStep], temp);
            }
            else
            {
                ret = string.Format(info, stepProgressMax[aStep]);
            }
        }
        else
        {
            ret = info;
		}
		return ret;
    }
}

public class GameEventData
{
    public int id;
    public int type;
    public int progress;
    public int step;
    /// <summary>
    /// 实例化一个事件对象
    /// </summary>
    public GameEventData(){}
}

public class GameFriend
{
	public long uId;
	public string name;
	public int avatar;
	public int vipLevel;
	public int status;
	public int grade;
	public int friendCardTID;
	public int friendCardCanUse;
	public int lastDoing;
	public float lastDoingTime;
	
	public GameFriend()
	{

	}

}

public class GameFriendApply
{
	public long uId;
	public string name;
	public int avatar;
	public int vipLevel;
	public long applyTime;
	public long introducer;
	public bool isOpen;
	
	public GameFriendApply()
	{}

}

public class GameFriendCard
{
	public int cardID;
	public int cardPoint;
	public int cardPointDaily;
	public long resetTime;
	public long serviceTime;

	public GameFriendCard()
	{

	}	

}
