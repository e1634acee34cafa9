/*
 * Concrete button for the drop-down list, the search button and the profession row, with its look
 * chosen by type. Cost, class and rarity show a text label on a randomly chosen background,
 * resized to ItemW. Profession shows its icon on a background picked by value. Keyword keeps its
 * own art. NGUI click events are forwarded to OnFilterItemClick, and presses give list buttons a
 * temporary highlighted look.
 */
using UnityEngine;

public class DeckUITopFilterListItem : DeckUITopFilterBaseItem
{
	/// <summary>
	/// Background width per filter type. Keyword is 0 because RandomBound never resizes it.
	/// </summary>
	public static int[] ItemW = new int[]
	{
		60, 125, 120,   0, 110
	};
	
    void Start()
    {
    }
    
    void Update()
    {
    }
	
	/// <summary>
	/// Profession picks its background by value, so the value must be 0 to 6. Other types roll a
	/// new random background on every call, so the look can change after each release or
	/// unhighlight.
	/// </summary>
	private void RandomBound()
	{
		if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD)
		{
			return;
		}
		
		if (iFilterType != DeckUITopFilterBaseItem.FILTER_TYPE_PROFESSION)
		{
			sprBack.spriteName = BACK_NAME[Random.Range(0, BACK_NAME.Length)];
		}
		else
		{
			sprBack.spriteName = BACK_P_NAME[iFilterValue];
		}
		sprBack.width = ItemW[iFilterType];
	}
	
	void OnClick()
    {
        if (OnFilterItemClick != null)
		{
			OnFilterItemClick(this);
		}
    }
	
	/// <summary>
	/// Press feedback applies only to cost, class and rarity. Releasing restores a random
	/// background and black text.
	/// </summary>
	void OnPress(bool isPressed)
    {
		if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_PROFESSION || iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD)
		{
			return;
		}
		
		if (isPressed)
		{
			sprBack.spriteName = BACK_HIGHLIGHT_NAME[0];
			SetStringColor(highlightColor);
		}
		else
		{
			RandomBound();
			SetStringColor(Color.black);
		}
    }
			
	/// <summary>
	/// Profession gets its background in SetValue once the value is known, and keyword is left
	/// untouched.
	/// </summary>
	override public void SetType(int aType)
	{
		base.SetType(aType);
		if (iFilterType != DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD && iFilterType != DeckUITopFilterBaseItem.FILTER_TYPE_PROFESSION)
		{
			RandomBound();
		}
	}
	
	override public void SetValue(int aValue)
	{
		base.SetValue(aValue);
		
		// Cost, class and rarity also find an icon here, but the block below hides it again in
		// favour of the label. For example, cost 3 ends up showing "3".
		string tIconName = IconName(iFilterType, iFilterValue);
		if (string.IsNullOrEmpty(tIconName))
		{
			if (sprIcon != null)
			{
				NGUITools.SetActive(sprIcon.gameObject, false);
			}
		}
		else
		{
			if (sprIcon != null)
			{
				NGUITools.SetActive(sprIcon.gameObject, true);
			}
			
			if (lblString != null)
			{
				NGUITools.SetActive(lblString.gameObject, false);
			}
			
			sprIcon.spriteName = tIconName;
			sprIcon.MakePixelPerfect();
			if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_COST)
			{
				sprIcon.color = new Color(192f/256f, 192f/256f, 192f/256f);
			}
		}
		
		// Cost text is shown raw, while class and rarity keys go through Localization.Get.
		if ((iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_COST) || (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_CLASS) || (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_RARITY))
		{
			if (sprIcon != null)
			{
				NGUITools.SetActive(sprIcon.gameObject, false);
			}
			
			if (lblString != null)
			{
				NGUITools.SetActive(lblString.gameObject, true);
			}
			
			string tValueString = StringKey(iFilterType, iFilterValue);
			if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_COST)
			{
				lblString.text = tValueString;
			}
			else
			{
				lblString.text = Localization.Get(tValueString);
			}
		}
		else if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_PROFESSION)
		{
			RandomBound();
		}
	}
	
	override public void SetHightlight(bool aIsHighlight)
	{
		base.SetHightlight(aIsHighlight);
		if (iFilterType == DeckUITopFilterBaseItem.FILTER_TYPE_PROFESSION)
		{
			if (isHighlight)
			{
				// The profession highlight sprite is indexed by value, in parallel with
				// BACK_P_NAME.
				sprBack.spriteName = BACK_P_HIGHLIGHT_NAME[iFilterValue];
			}
			else
			{
				RandomBound();
			}
		}
		else if (iFilterType != DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD)
		{
			if (isHighlight)
			{
				sprBack.spriteName = BACK_HIGHLIGHT_NAME[0];
				SetStringColor(highlightColor);
			}
			else
			{
				RandomBound();
				SetStringColor(Color.black);
			}
		}
	}
}
