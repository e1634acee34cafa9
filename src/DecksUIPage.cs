/*
 * Shows one page of the card collection as a fixed grid of card slots. Init creates ColCount ×
 * LineCount slots once, and Refresh fills them from a slice of a card id list for a given page
 * number, hiding unused slots. Callbacks are attached to every slot, and FindObj looks up a
 * visible card by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecksUIPage : MonoBehaviour
{
	public GameObject prefabCard;

	int iStartInd;

	float iWidth;
	float iHeight;


	GameUICard[] iUIcards;

	int iFuncAreaState;

    /// <summary>
    /// Static, so shared by every page; Refresh relies on them matching the values used at Init.
    /// </summary>
    public static int ColCount = 4;
    public static int LineCount = 2;

	/// <summary>
	/// Splits the area into equal cells and starts at the top-left cell centre, e.g. 800×400 with
	/// 4×2 gives 200×200 cells, the first at (-300, 100) and the second row at y -100.
	/// </summary>
	public void Init(float width, float height){
		iWidth = width;
		iHeight = height;
        int cardStepCount = ColCount * LineCount;

		iUIcards =  new GameUICard[cardStepCount];

		float deckStepWidth = iWidth / ColCount;
		float deckStepHeight = iHeight / LineCount;
		float curX = 0 - iWidth / 2 + deckStepWidth / 2;
		float curY = 0 + iHeight / 2 - deckStepHeight / 2;
        float roundX = curY;
		for (int i = 0,listUpdateIndex = 0; i < LineCount; i++)
		{
            float rx = curX;
			for (int j = 0; j < ColCount;  j++)
			{
                GameObject gdc = Instantiate(prefabCard) as GameObject;
                NGUITools.SetActiveSelf(gdc, true);
                GameUICard gdci = gdc.GetComponent<GameUICard>();
				iUIcards[listUpdateIndex++] = gdci;
				gdc.transform.parent = this.transform;
				gdc.transform.localPosition = new Vector3(rx, roundX);
				gdc.transform.localScale = new Vector3(0.24f,0.24f,0.24f);
                gdc.GetComponent<UIPanel>().depth = 55;
                rx += deckStepWidth;
			}
            roundX -= deckStepHeight;
        }
	}

	/// <summary>
	/// Out-of-range pages hide this object but still record the page number. A page that was hidden
	/// is always redrawn, and a visible page asked for the same number again is skipped unless is_f
	/// is set.
	/// </summary>
	public void Refresh(int page,List<int> cards, Dictionary<int,int[]> cards_map, int maxP, bool is_f =false,bool is_check_lock = false, bool is_show_new = false)
    {
		
		if (page < 0) {
			NGUITools.SetActiveSelf (this.gameObject, false);
			iStartInd = page;
			return;
		} 

        int cardStepCount = ColCount * LineCount;

		if (page >= maxP) 
		{
			NGUITools.SetActiveSelf (this.gameObject, false);
			iStartInd = page;
			return;
		} 

		if (!gameObject.activeSelf) {
			NGUITools.SetActiveSelf (this.gameObject, true);
			is_f = true;
		}

		if(!is_f && iStartInd == page)
		{
			return;
		}
		
		iStartInd = page;

		// Each page shows a fixed slice, e.g. page 2 with eight slots starts at card index 16.
		int showInd = iStartInd * cardStepCount;
		for (int i = 0; i < iUIcards.Length; i++) 
		{
			if (showInd >= cards.Count) {
				NGUITools.SetActiveSelf (iUIcards [i].gameObject, false);
			}
			else 
			{
				// Id 0 leaves a blank slot in the grid.
				if(cards[showInd] == 0)
				{
					NGUITools.SetActiveSelf(iUIcards[i].gameObject, false);
				}
				else
				{
					NGUITools.SetActiveSelf (iUIcards [i].gameObject, true);
					iUIcards [i].InitCard (cards[showInd]);
					if(cards_map.ContainsKey(cards[showInd])){ 
						// Passes the map's second element first, then the first; ids missing from
						// the map show 0 and 0.
						iUIcards[i].SetCardNum(cards_map[cards[showInd]][1],cards_map[cards[showInd]][0],true);
					}else{
						iUIcards[i].SetCardNum(0,0,true);
					}
					if(is_check_lock)
					{
						if(BaseGameEngine.GetController().IsCardCanBeFriend(cards[showInd]))
						{
							iUIcards[i].SetCardLock(false);
						}
						else
						{
							iUIcards[i].SetCardLock(true);
						}  
					}
					else
					{
						iUIcards[i].SetCardLock(false);
					}
                    // The new badge shows only when is_show_new is set and the player's own entry
                    // for this id is flagged cardNew.
                    if (is_show_new && BaseGameEngine.GetController().playerData.cards.ContainsKey(cards[showInd]) && BaseGameEngine.GetController().playerData.cards[cards[showInd]] != null)
                    {
                        if (((GameCard)BaseGameEngine.GetController().playerData.cards[cards[showInd]]).cardNew)
                        {
                            iUIcards[i].SetCardNew(true);
                        }
                        else
                        {
                            iUIcards[i].SetCardNew(false);
                        }
                    }
                    else
                    {
                        iUIcards[i].SetCardNew(false);
                    }
				}
			}
			// Advances for every slot, hidden or not, so slot i always maps to index start + i.
			showInd++;
        }
    }
	
	public void SetCardClickBack(UIEventForward.OnStandCallback on_click)
	{
		for(int i = 0; i < iUIcards.Length; i++)
		{
            iUIcards[i].onClickFunc = on_click;
		}
	}
	
	/// <summary>
	/// Each slot gets on_press and on_drag exactly as passed, null included.
	/// </summary>
	public void SetCardCallBack(UIEventForward.OnPressCallback on_press,UIEventForward.OnDragCallback on_drag,Dictionary<int,int[]> cards_map)
	{
		for(int i = 0; i < iUIcards.Length; i++)
		{
			iUIcards[i].onPressFunc = on_press;
			if(on_drag != null && cards_map!=null)
			{
				iUIcards[i].onDragFunc = on_drag;
			}
			else
			{
				iUIcards[i].onDragFunc = on_drag;
			}
		}
	}
	
    /// <summary>
    /// Only active slots are searched; returns the first match or null.
    /// </summary>
    public GameObject FindObj(int c_id)
    {
        for (int i = 0; i < iUIcards.Length; i++)
        {
            if (NGUITools.GetActive(iUIcards[i]) && iUIcards[i].GetCardId() == c_id)
            {
                return iUIcards[i].gameObject;
            }
        }
        return null;
    }

	/// <summary>
	/// Holds the last requested page, even one that hid this page.
	/// </summary>
	public int GetPageNum()
	{
		return iStartInd;
	}
	void SetFuncArea(int state){
		
	}

	void Update(){
	}

}
