/*
 * Three scrolling, looping filter strips (indexes 0–2) and a keyword box send the combined
 * selection to DecksUI. InitBaseFilter must run first. It creates the item lists, hooks each
 * strip's UICenterOnChild to OnCenter, destroys old items and lays out new ones through
 * SetBaseFilters. When an item is centred, OnCenter stores its value in iSelFilter. GetFilter
 * turns the stored values into bitmasks, and OnCenter and Search pass them with the split keywords
 * to DecksUI.SetFilter.
 */
using UnityEngine;
public class DeckUIFilter : MonoBehaviour
{
	const int ROLE_COUNT = 4;
	
	public UIPanel[] scroFilters;
	
	public Transform unusedFilters;
	
	public GameObject[] prefabItems;

	public UIInput searchContent;
	public UIButton searchBtn;
	public UISprite searchIcon;
	/// <summary>
	/// Index 1 is shown while the next press of the button will search; index 0 is shown while the
	/// next press will clear.
	/// </summary>
	private string[] searchIconName = {"gonggao_X_2","TY_tb_search"};
	/// <summary>
	/// True means the next Search call applies the keyword; false means the next call clears it.
	/// </summary>
	private bool isSearch;
	
	private DecksUI iDeckUI;
	
	//过滤器中滚出的，不渲染的元素个数，最好是TYPE3个数的公约数  
	public int minItemCount;
	public float itemWidth;

	private System.Collections.Generic.List<DeckUIFilterItem>[] filterItems;
	
	/// <summary>
	/// This holds the selected filterSet for each strip, where -1 means no restriction.
	/// </summary>
	private int[] iSelFilter;
		
	private int iLastState;
	
	private bool needReactivate = true;
	
	public int lastState
	{
		get{ return iLastState;}
		set{iLastState = value;}
	}
	
	public void InitBaseFilter(DecksUI p_ui, int hero)
	{	
		iDeckUI = p_ui;
		if(filterItems == null)
		{
			// The count is fixed at three strips, so scroFilters and prefabItems need at least
			// three entries.
			filterItems = new System.Collections.Generic.List<DeckUIFilterItem>[3];
			for(int i=0;i<filterItems.Length;i++)
			{
				filterItems[i] = new System.Collections.Generic.List<DeckUIFilterItem>();
				scroFilters[i].GetComponent<UICenterOnChild>().onCenter = OnCenter;
			}
			iSelFilter = new int[3];
		}
		ClearFilterItem();
		
		searchContent.defaultText = Localization.Get("KEYWORD");
		searchContent.value = string.Empty;
		isSearch = true;
		EventDelegate.Add(searchContent.onSubmit, SearchSubmit);
		
		for(int i=0;i<iSelFilter.Length;i++)
		{
			iSelFilter[i] = -1;
		}

		int[] sets = {-1, 1, 2, 3, 4, 5};
		string[] icons = {"SHX_zhy_all", "SHX_xyd_1", "SHX_xyd_2", "SHX_xyd_3", "SHX_xyd_4", "SHX_xyd_5"};
		// Strips are filled in the order 1, 2, 0. In strip 2, the label "9+" maps to value 9.
		SetBaseFilters(1, sets, icons, null);
		
		sets = new int[]{-1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9};
		string[] i_names = {"ALL", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9+"};
		SetBaseFilters(2, sets, null, i_names);
		
		sets = new int[]{-1, 0, 1, 2};
		icons = new string[]{"SHX_zhy_all", "SHX_FL_1", "SHX_FL_2", "SHX_FL_3"};
		SetBaseFilters(0, sets, icons, null);
	}
	
	void SetBaseFilters1(int hero)
	{
		string[] icons = {"SHX_zhy_all", "SHX_zhy_1", "SHX_zhy_2", "SHX_zhy_3", "SHX_zhy_4", "SHX_zhy_5",  "SHX_xyd_5", "SHX_xyd_4"};

		int[] item_set = {-1, 1, 2, 3, 4, 5};

		if(hero <= 0)
		{
			SetBaseFilters(0, item_set, icons, null);
		}
		else
		{
			int[][] sets = new int[][]{
				new int[]{0, 1,5},
				new int[]{0, 2,5},
				new int[]{0, 3,5},
				new int[]{0, 4,5},
			};
			int[] item_set1 = new int[sets[hero-1].Length];
			string[] icons1 = new string[sets[hero-1].Length];
			for(int i=0;i<sets[hero-1].Length;i++)
			{
				item_set1[i] = item_set[sets[hero-1][i]];
				icons1[i] = icons[sets[hero-1][i]];
			}
			SetBaseFilters(0, item_set1, icons1, null);
		}
	}

	/// <summary>
	/// The item count doubles from item_set.Length until it reaches minItemCount, and values repeat
	/// in a cycle. For example, 6 values with minItemCount 20 give 6, 12, then 24 items. With
	/// itemWidth 100, rtEdge is 1250 and maxLen is 2400; the items use these to wrap around.
	/// </summary>
	void SetBaseFilters(int type, int[] item_set, string[] icons, string[] i_names)
	{
		int maxAlwaysShowItemCount = item_set.Length;
		for(;maxAlwaysShowItemCount < minItemCount;maxAlwaysShowItemCount <<= 1)
		{
		}
		
		//计算左右端点，以及总宽度，产生无限连续渐变效果；不同的分辨率，端点不一样
		float rtEdge = itemWidth*(maxAlwaysShowItemCount+1)/2;
		float letEdge = -rtEdge;
		float maxLen = itemWidth*maxAlwaysShowItemCount;
		UIPanel panel = scroFilters[type];
		int nIndex = 0;
		float x_off = 0.0f;
		for(int i=0;i<maxAlwaysShowItemCount;i++)
		{
			DeckUIFilterItem item = null;
			// Items already in the list are reused, new ones are instantiated only when needed,
			// and extras beyond the count are turned off below.
			if(i<filterItems[type].Count)
			{
				item = filterItems[type][i];
			}
			else//increase lazily
			{
				GameObject aObj = prefabItems[type];	
	                
				GameObject tmpObject = Object.Instantiate (aObj) as GameObject;

				item = tmpObject.GetComponent<DeckUIFilterItem>();	
				filterItems[type].Add(item);
			}
			if(item.transform.parent == null)
			{
				item.transform.parent = panel.transform;
			}
			item.transform.localScale = Vector3.one;
			item.transform.localEulerAngles = Vector3.zero;
			item.transform.localPosition = new Vector3(x_off, 0);

			string icon = null;
			if(icons != null)
			{
				icon = icons[nIndex];
			}
			string i_name = null;
			if(i_names != null)
			{
				i_name = i_names[nIndex];
			}
			item.Init(panel,type,item_set[nIndex],icon,i_name,letEdge,rtEdge,maxLen);
			NGUITools.SetActive(item.gameObject, true);
			
			//位置偏移
			x_off += itemWidth;
			
			//索引偏移
			nIndex++;
			if(nIndex >= item_set.Length)
			{
				nIndex -= item_set.Length;
			}
		}
		for(int i=maxAlwaysShowItemCount;i<filterItems[type].Count;i++)
		{
			NGUITools.SetActive(filterItems[type][i].gameObject, false);
		}

		panel.Refresh();
	}
	
	void OnCenter(GameObject obj)
	{
		DeckUIFilterItem item = obj.GetComponent<DeckUIFilterItem>();
		if(item != null)
		{
			int t =item.filterType;
			int vt=item.filterSet;
			// Only a change of value notifies DecksUI, so re-centring the same value does nothing.
			if(iSelFilter[t] != vt)
			{
				iSelFilter[t] = vt;
				iDeckUI.SetFilter(GetFilter(),GetKeyword());
				iDeckUI.OnFliterDone();
			}
		}
	}

	/// <summary>
	/// There are five slots. Slots 0 and 1 are always -1, and each other slot holds -1 or a single
	/// bit. Strip 1 goes to slot 2, strip 2 to slot 3 and strip 0 to slot 4. For example, choosing
	/// cost 3 puts 8 in slot 3.
	/// </summary>
	int[] GetFilter()
	{
		int[] _filter = new int[5];
		_filter[0] = -1;

		_filter[1] = -1;
		_filter[2] = -1;
		if(iSelFilter[1]>=0)
		{
			_filter[2] = 1<<iSelFilter[1];
		}
		
		_filter[3] = -1;
		if(iSelFilter[2]>=0)
		{
			_filter[3] = 1<<iSelFilter[2];
		}
		
		_filter[4] = -1;
		if(iSelFilter[0]>=0)
		{
			_filter[4] = 1<<iSelFilter[0];
		}
		
		return _filter;
	}
	
	void ClearFilterItem()
	{
		for(int i=0;i<filterItems.Length;i++)
		{
			for(int j=0;j<filterItems[i].Count;j++)
			{
				Destroy(filterItems[i][j].gameObject);
			}
			filterItems[i].Clear();
		}
	}
	
	/// <summary>
	/// This toggles between applying and clearing the keyword, and empty text always goes back to
	/// search mode. The filter is sent in either case.
	/// </summary>
	public void Search()
	{
		if(isSearch == false||string.IsNullOrEmpty(searchContent.value))
		{
			searchContent.value = string.Empty;
			isSearch = true;
			searchIcon.spriteName = searchIconName[1];
		}
		else
		{
			isSearch = false;
			searchIcon.spriteName = searchIconName[0];
		}
		iDeckUI.SetFilter(GetFilter(),GetKeyword());
		//统计搜索
		EventTracking.Event(EventTracking.GameEvent.SearchCard);
	}
	
	/// <summary>
	/// Submitting from the keyboard only puts the button back into search mode; it does not call
	/// SetFilter.
	/// </summary>
	public void SearchSubmit()
	{
		if(isSearch == false)
		{
			isSearch = true;
			searchIcon.spriteName = searchIconName[1];
		}
	}
	
	string[] GetKeyword()
	{
		if(string.IsNullOrEmpty(searchContent.value)) return null;
		
		// The text is split on the ASCII space and on the full-width ideographic space, and
		// whichever gives more pieces is used. For example, "a b" gives 2 pieces against 1, so the
		// ASCII split wins.
		string[] i_words = searchContent.value.Split(' ');
		string[] j_words = searchContent.value.Split('　');
		string[] keywords = i_words;
		if(j_words != null && j_words.Length>i_words.Length)
		{
			keywords = j_words;
		}
		return keywords;
	}
	
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnEnable()
	{

	}
	
	void OnDisable()
	{
		// Hiding the filter clears the text, but isSearch and the icon keep their state.
		searchContent.value = string.Empty;
	}
}
