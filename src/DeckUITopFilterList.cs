/*
 * Builds the drop-down content for one filter type. Keyword shows a search field with a submit
 * button. Cost, class and rarity get a centred row of items created from itemPrefab. Clicked items
 * build up in highlightItem, and each click reports every item selected so far through
 * OnFilterItemSubmit. SetType(null) tears everything down, and on each type change the two
 * background halves slide to a width set for that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckUITopFilterList : MonoBehaviour
{
	public GameObject itemPrefab;
	public GameObject effectDisappera;
	public DeckUITopFilterBaseItem[] contentItem;
	/// <summary>
	/// Items selected since the last rebuild, kept in click order and emptied by ClearItem.
	/// </summary>
	public List<DeckUITopFilterBaseItem> highlightItem;
	
	public GameObject searchItem;
	public UIInput searchContent;
	public UIButton searchBtn;
	public UISprite searchIcon;
	public UISprite bgL;
	public UISprite bgR;
	public UISprite bound;
	
	/// <summary>
	/// Background half offsets per filter type 0 to 3. The right half goes to +x and the left half
	/// to -x.
	/// </summary>
	public static int[] BGPosX = new int[]
	{
		265, 180, 290, 180
	};
	
	/// <summary>
	/// -1 means nothing has been built.
	/// </summary>
	private int iFilterType = -1;
	
	public delegate void FilterItemSubmitDelegate(int aType, DeckUITopFilterBaseItem[] aItem);
	public FilterItemSubmitDelegate OnFilterItemSubmit;
	
    void Start()
    {
    }
    
    void Update()
    {
    }
	
	public void SetType(DeckUITopFilterState aState)
	{
		if (aState == null)
		{
			iFilterType = -1;
			ClearItem();
			return;
		}
		
		// Setting the current type again changes nothing, so the selection survives.
		if (iFilterType != aState.GetType())
		{
			iFilterType = aState.GetType();
			int tC = ClearItem();
			
			// If anything was removed, including the search row, new items pop in after 0.2 s. If
			// nothing was removed, -1 skips the scale tween.
			float tDelay = -1;
			if (tC > 0)
			{
				tDelay = 0.2f;
			}
			
			if (iFilterType > DeckUITopFilterBaseItem.FILTER_TYPE_NONE)
			{
				CreatItem(tDelay);
				MoveBG();
			}
		}
	}
	
	public int GetType()
	{
		return iFilterType;
	}
	
	public void ClickItem(DeckUITopFilterBaseItem aItem)
	{
		// The search button submits itself alone, carrying the current input text.
		if (aItem.GetType() == DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD)
		{
            DeckUITopFilterListItem tI = aItem as DeckUITopFilterListItem;
            tI.SetStringValue(searchContent.value);
		    if (OnFilterItemSubmit != null)
		    {
    			OnFilterItemSubmit(iFilterType, new DeckUITopFilterBaseItem[]{tI});
    		}
		}
		else
		{
			if (highlightItem == null)
			{
				highlightItem = new List<DeckUITopFilterBaseItem>();
			}
			
			// Clicking an item that is already selected neither deselects it nor adds it twice,
			// but it still resubmits the full selection.
			if (!highlightItem.Contains(aItem))
			{
				aItem.SetHightlight(true);
				highlightItem.Add(aItem);
			}
		
			if (OnFilterItemSubmit != null)
			{
				OnFilterItemSubmit(iFilterType, highlightItem.ToArray());
			}
		}
	}
		
	private void CreatItem(float aDelay = -1f)
	{
		if (iFilterType == 3)
		{
			searchItem.SetActive(true);
			searchContent.defaultText = Localization.Get("KEYWORD");
			// The field is emptied on every rebuild.
			searchContent.value = string.Empty;
			
			// The button's item component is reused if present, otherwise added. The type must be
			// keyword so that ClickItem takes the search path.
			DeckUITopFilterListItem tBtn = searchBtn.GetComponent<DeckUITopFilterListItem>();
			if (tBtn == null)
			{
				tBtn = searchBtn.gameObject.AddComponent<DeckUITopFilterListItem>();
			}
			tBtn.SetType(DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD);
			tBtn.OnFilterItemClick = ClickItem;
		}
		else
		{
			// Counts match the icon and key tables. Any other type, such as profession, builds no
			// items.
			int tMax = 0;
			if (iFilterType == 0)
			{
				tMax = 9;
			}
			else if (iFilterType == 1)
			{
				tMax = 3;
			}
			else if (iFilterType == 2)
			{
				tMax = 5;
			}
			
			int tW = DeckUITopFilterListItem.ItemW[iFilterType];
			
			contentItem = new DeckUITopFilterBaseItem[tMax];
			// Centres the row. For cost, 9 items of width 60 start at -270 + 30 = -240, then step
			// through -180 and so on up to 240.
			int tStartPosX = - tMax * tW / 2 + tW / 2;
			for (int i = 0; i < contentItem.Length; i++)
			{
				GameObject tItemPrefab = GameObject.Instantiate(itemPrefab) as GameObject;
				
				// The prefab must carry DeckUITopFilterListItem.
				contentItem[i] = tItemPrefab.GetComponent<DeckUITopFilterListItem>();
				contentItem[i].transform.parent = this.transform;
				contentItem[i].transform.localPosition = new Vector3(tStartPosX, 3, 0);
				contentItem[i].transform.localScale = Vector3.one;
				
				DeckUITopFilterListItem tT = contentItem[i].GetComponent<DeckUITopFilterListItem>();
                // Type is set before value, because SetValue picks the icon or label according to
                // the type.
                tT.SetType(iFilterType);
                tT.SetValue(i);
				tT.OnFilterItemClick = ClickItem;
				
				tItemPrefab.SetActive(true);
				
				if (aDelay >= 0)
				{
					// Overriding the Begin defaults makes the item start at zero scale, wait
					// aDelay, then grow from 0.3 to 1 over 0.1 s.
					TweenScale tTS = TweenScale.Begin(tItemPrefab, 0.1f, Vector3.one);
					tTS.from = new Vector3(0.3f, 0.3f, 0.3f);
					tTS.value = Vector3.zero;
					tTS.delay = aDelay;
				}
				
				tStartPosX += tW;
			}
		}
	}
	
	/// <summary>
	/// Returns how many visible things were removed: each destroyed item plus one if the search row
	/// was showing. SetType uses this count to decide the pop-in delay.
	/// </summary>
	private int ClearItem()
	{
		int tResult = 0;
		
		if (contentItem != null)
		{
			for (int i = 0; i < contentItem.Length; i++)
			{
				if (contentItem[i] != null)
				{
					GameObject.Destroy(contentItem[i].gameObject);
					tResult ++;
				}
			}
			contentItem = null;		
		}
		
		if (highlightItem != null)
		{
			highlightItem.Clear();
		}
		
		if (searchItem.activeSelf)
		{
			searchItem.SetActive(false);
			tResult ++;
		}
		
		return tResult;
	}
	
	private void MoveBG()
	{
		float tX = BGPosX[iFilterType];
		TweenPosition.Begin(bgR.gameObject, 0.3f, new Vector3(tX, bgR.transform.localPosition.y, bgR.transform.localPosition.z));
		
		tX = - tX;
		TweenPosition.Begin(bgL.gameObject, 0.3f, new Vector3(tX, bgL.transform.localPosition.y, bgL.transform.localPosition.z));
	}
}
