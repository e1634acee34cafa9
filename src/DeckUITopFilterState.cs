/*
 * Tab in the top bar for one filter type. When unset it shows the localized type caption in black.
 * When set it shows the chosen value in setColor and displays setMark. Cost, class and rarity show
 * the text for the first selected value, keyword shows the typed text, and any other type shows
 * the icon of the first value at IconScale. IsSet decides whether DeckUITopFilter.ClickState
 * clears the tab or opens its list.
 */
using UnityEngine;

public class DeckUITopFilterState : DeckUITopFilterBaseItem
{
	/// <summary>
	/// Captions indexed by filter type, so only types 0 to 3 have one.
	/// </summary>
	protected static readonly string[] TYPE_STRING_KEY = new string[]
	{
		"Cost", "Type", "Rarity", "Search"
	};
	
	public GameObject highlight;
	public GameObject setMark;
	DeckUITopFilterList filterList;
	
	/// <summary>
	/// Stores the caller's array itself, not a copy.
	/// </summary>
	int[] selFilter;
	
	protected static Color setColor = new Color(0.965f, 0.737f, 0f);
	
	public float IconScale = 1f;
	
    void Start()
    {
    }
    
    void Update()
    {
    }
	    
	/// <summary>
	/// Because of "new", this display update runs only when the call goes through a
	/// DeckUITopFilterState reference.
	/// </summary>
	new virtual public void SetStringValue(string aValue)
	{
		base.SetStringValue(aValue);
		
		if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD)
		{
			if (string.IsNullOrEmpty(inputFilter))
			{
				if (lblString != null)
				{
					NGUITools.SetActive(lblString.gameObject, true);
					lblString.text = Localization.Get(TYPE_STRING_KEY[iFilterType]);
					SetStringColor(Color.black);
				}
				
				if (sprIcon != null)
				{
					NGUITools.SetActive(sprIcon.gameObject, false);
				}
				
				if (setMark != null)
				{
					NGUITools.SetActive(setMark.gameObject, false);
				}
			}
			else
			{
				if (lblString != null)
				{
					NGUITools.SetActive(lblString.gameObject, true);
					
					string tTempStr = inputFilter;
					// Texts longer than 9 characters become their first 6 plus "..", so
					// "abcdefghij" shows as "abcdef..".
					if (inputFilter.Length > 9)
					{
						tTempStr = inputFilter.Substring(0, 6) + "..";
					}
					lblString.text = tTempStr;
					
					SetStringColor(setColor);
				}
				
				if (sprIcon != null)
				{
					NGUITools.SetActive(sprIcon.gameObject, false);
				}
				
				if (setMark != null)
				{
					NGUITools.SetActive(setMark.gameObject, true);
				}
			}
		}
	}
	
	public void SetValues(int[] aSelValue)
	{
		selFilter = aSelValue;
		
		// Null or empty means unset, so the caption comes back.
		if (aSelValue == null || aSelValue.Length <= 0)
		{
			// Not Set
			
			if (lblString != null)
			{
				NGUITools.SetActive(lblString.gameObject, true);
			}
			
			if (sprIcon != null)
			{
				NGUITools.SetActive(sprIcon.gameObject, false);
			}
			
			if (setMark != null)
			{
				NGUITools.SetActive(setMark.gameObject, false);
			}
			
			lblString.text = Localization.Get(TYPE_STRING_KEY[iFilterType]);
			SetStringColor(Color.black);
		}
		else if ((iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_COST) || (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_CLASS) || (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_RARITY))
		{
			if (sprIcon != null)
			{
				NGUITools.SetActive(sprIcon.gameObject, false);
			}
			
			if (lblString != null)
			{
				NGUITools.SetActive(lblString.gameObject, true);
			}
			
			if (setMark != null)
			{
				NGUITools.SetActive(setMark.gameObject, true);
			}
			
			// Only the first selected value is shown. For example, cost [8, 3] shows "8+".
			string tValueString = StringKey(iFilterType, selFilter[0]);
			if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_COST)
			{
				lblString.text = tValueString;
			}
			else
			{
				lblString.text = Localization.Get(tValueString);
			}
			
			SetStringColor(setColor);
		}
		else
		{
			if (lblString != null)
			{
				NGUITools.SetActive(lblString.gameObject, false);
			}
			
			if (sprIcon != null)
			{
				NGUITools.SetActive(sprIcon.gameObject, true);
			}
			
			if (setMark != null)
			{
				NGUITools.SetActive(setMark.gameObject, true);
			}
			
			// Other types, such as profession, show the icon of the first value.
			if (selFilter != null && selFilter.Length > 0)
			{
				string tName = IconName(iFilterType, selFilter[0]);
				sprIcon.spriteName = tName;
				sprIcon.MakePixelPerfect();
				
				sprIcon.transform.localScale = new Vector3(IconScale, IconScale, IconScale);
			}
		}
	}
	
	public int[] GetValues()
	{
		// Never returns null, because an empty array is created and stored on first call.
		if (selFilter == null)
		{
			selFilter = new int[0];
		}
		
		return selFilter;
	}
	
	/// <summary>
	/// Keyword counts as set when it has text. Every other type counts as set when it has at least
	/// one value.
	/// </summary>
	override public bool IsSet()
	{
		if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD)
		{
			if (string.IsNullOrEmpty(inputFilter))
			{
				return false;
			}
			return true;
		}
		
		if (selFilter == null || selFilter.Length <= 0)
		{
			return false;
		}
		return true;
	}
	
	override public void SetHightlight(bool aIsHighlight)
	{
		base.SetHightlight(aIsHighlight);
		
		if (highlight != null)
		{
			if (isHighlight)
			{
				lblString.fontSize = 27;
				SetStringColor(setColor);
				
				highlight.SetActive(true);
				
				UIWidget tW = highlight.GetComponent<UIWidget>();
				if (tW != null)
				{
					// Draws the label just above the highlight widget so the text stays visible.
					// Turning the highlight off moves it back above sprBack.
					lblString.depth = tW.depth + 1;
				}
			}
			else
			{
				lblString.fontSize = 24;
				// Unhighlighting keeps the set colour while the tab holds a value.
				if (!IsSet())
				{
					SetStringColor(Color.black);
				}
				else
				{
					SetStringColor(setColor);
				}
				
				highlight.SetActive(false);
				
				lblString.depth = sprBack.depth + 1;
			}
		}
	}
	
	/// <summary>
	/// NGUI click on the tab. DeckUITopFilter.ClearFilter wires this delegate to ClickState.
	/// </summary>
	void OnClick()
    {
        if (OnFilterItemClick != null)
		{
			OnFilterItemClick(this);
		}
    }
}
