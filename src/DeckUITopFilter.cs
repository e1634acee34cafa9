/*
 * Drives the deck screen's filter bar, which has a row of filter tabs, a drop-down list panel and
 * a profession selector. Init resets the tabs, routes list submissions into SubmitItem, lays out
 * the professions and records where the panel rests, so it must run before SetShow. A tab click
 * either clears the tab's value, or opens, switches or closes the panel. SubmitItem stores the
 * chosen values in the tab for that type, slides the panel shut and reports all filters through
 * OnSetFilter.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckUITopFilter : MonoBehaviour
{
	public GameObject showParent;
	/// <summary>
	/// Rest position of showParent, captured in Init. The open position is this plus ShowDistance.
	/// </summary>
	Vector3 ShowOrignal;
	public Vector3 ShowDistance;
	/// <summary>
	/// Set as soon as SetShow is called, not when the slide finishes.
	/// </summary>
	bool isShow = false;
	
	/// <summary>
	/// Indexed by filter type constant, because ClearFilter gives tab i the type i. OnSetFilter
	/// reads indices 0 to 3, so at least four tabs are needed.
	/// </summary>
	public DeckUITopFilterState[] allFilterShow;
	public DeckUITopFilterState lastFilterShow;
	public DeckUITopFilterList currentFilter;
	public DeckUITopFilterProfession profession;
	public delegate void SetFilterDelegate(int[] aCost, int[] aClass, int[] aRarity, string[] keyword);
	public SetFilterDelegate OnSetFilter;
	
    void Start()
    {
    }
    
    void Update()
    {
    }
	
	public void Init(int[] aPorfessionID)
	{
		ClearFilter();
		
		if (currentFilter != null)
		{
			// Items picked in the list come back through SubmitItem, which writes them into the
			// matching tab.
			currentFilter.OnFilterItemSubmit = SubmitItem;
		}
		
		if (profession != null)
		{
			profession.Init(aPorfessionID);
		}
		
		ShowOrignal = new Vector3(showParent.transform.localPosition.x, showParent.transform.localPosition.y, showParent.transform.localPosition.z);
		
		isShow = false;
	}
	
	public void ClickState(DeckUITopFilterBaseItem aState)
	{
		if (aState == null)
		{
			return;
		}
		
		// Tabs are expected to be DeckUITopFilterState, since the cast result drives the list type
		// and the highlight tracking.
		DeckUITopFilterState tTempState = aState as DeckUITopFilterState;
		if (lastFilterShow != null && lastFilterShow != tTempState)
		{
			lastFilterShow.SetHightlight(false);
		}
		lastFilterShow = tTempState;
		
		// A tab that already holds a value works as a reset. Submitting an empty selection for its
		// type clears it, closes the panel and re-reports the filters.
		if (aState.IsSet())
		{
			SubmitItem(aState.GetType(), new DeckUITopFilterBaseItem[0]);
		}
		else
		{
			if (isShow)
			{
				// Keep the type shown before the switch, so that clicking the tab whose list is
				// already open closes the panel instead.
				int tState = currentFilter.GetType();
				
				currentFilter.SetType(tTempState);
				
				if (tTempState.GetType() == tState)
				{
					SetShow(false);
				}
				else
				{
					aState.SetHightlight(true);
				}
			}
			else
			{
				currentFilter.SetType(tTempState);
				SetShow(true);
				aState.SetHightlight(true);
			}
		}
	}
	
	public void SubmitItem(int aType, DeckUITopFilterBaseItem[] aItem)
	{
		if (aItem == null)
		{
			return;
		}
		
		// Types outside 0 to allFilterShow.Length - 1 are ignored. With four tabs, profession (4)
		// is rejected here.
		if (aType <= DeckUITopFilterBaseItem.FILTER_TYPE_NONE || aType >= allFilterShow.Length)
		{
			return;
		}
		
		// The keyword uses only the first item's text, and an empty array clears it.
		if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD)
		{
			if (aItem.Length > 0)
			{
				allFilterShow[aType].SetStringValue(aItem[0].GetStringValue());
			}
			else
			{
				allFilterShow[aType].SetStringValue(string.Empty);
			}
		}
		else
		{
			// Every other type stores each item's int value in click order. For example, cost
			// items 2 and 8 give [2, 8].
			List<int> tTempValue = new List<int>();
			for (int i = 0; i < aItem.Length; i++)
			{
				tTempValue.Add(aItem[i].GetValue());
			}
			
			allFilterShow[aType].SetValues(tTempValue.ToArray());
		}
		
		SetShow(false);
		
		if (OnSetFilter != null)
		{
			// Splits on single spaces. An empty keyword yields a one-element array holding an
			// empty string.
			string[] tTempKeyword = allFilterShow[DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD].GetStringValue().Split(' ');
			OnSetFilter(allFilterShow[DeckUITopFilterBaseItem.FILTER_TYPE_COST].GetValues(), 
				allFilterShow[DeckUITopFilterBaseItem.FILTER_TYPE_CLASS].GetValues(), 
				allFilterShow[DeckUITopFilterBaseItem.FILTER_TYPE_RARITY].GetValues(),
				tTempKeyword);
		}
	}
	
	public void SetShow(bool aIsShow)
	{
		if (isShow != aIsShow)
		{
			Vector3 tTPos = ShowOrignal;
			
			// Only the opening direction offsets the target. The list is activated first so it is
			// visible while it slides in.
			if (!isShow)
			{
				tTPos += ShowDistance;
				currentFilter.gameObject.SetActive(true);
			}
			
			TweenPosition tTP = TweenPosition.Begin(showParent.gameObject, 0.3f, tTPos);
			// TweenPosition.Begin reuses the tween component, so an earlier close handler is
			// removed here. Otherwise it would deactivate a list that has just been reopened.
			tTP.onFinished.Clear();
			
			if (isShow)
			{
				if (lastFilterShow != null)
				{
					lastFilterShow.SetHightlight(false);
				}
				// Clearing and hiding the list waits until the slide-out ends, so the items stay
				// visible during the motion.
				tTP.SetOnFinished(delegate()
				{
					currentFilter.SetType(null);
					currentFilter.gameObject.SetActive(false);
					tTP.onFinished.Clear();
				});
			}
			isShow = aIsShow;
		}
	}
	
	public int[] CurrentFilterValue()
	{
		int[] tFV = new int[4];
		
		return tFV;
	}
	
	public string CurrentFilterSearch()
	{
		// Text of the keyword tab, which ClearFilter sets to empty rather than null.
		string tS = allFilterShow[DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD].GetStringValue();
		
		return tS;
	}
	
	public void ClearFilter()
	{
		if (allFilterShow != null)
		{
			for (int i = 0; i < allFilterShow.Length; i++)
			{
				// Each tab is re-indexed by its array position, emptied, unhighlighted and wired
				// to ClickState.
				allFilterShow[i].SetType(i);
				allFilterShow[i].SetValues(null);
				allFilterShow[i].SetStringValue(string.Empty);
				allFilterShow[i].SetHightlight(false);
				allFilterShow[i].OnFilterItemClick = ClickState;
			}
		}
		
		if (lastFilterShow != null)
		{
			lastFilterShow = null;
		}
		if (isShow)
		{
			SetShow(false);
		}
	}
}
