/*
 * Shared base for the tabs, list buttons and profession buttons. Each instance holds a filter
 * type, an int value, an optional string, a highlight flag and a click delegate. Static tables map
 * a pair of type and value to sprite names and localization keys. IconName and StringKey return an
 * empty string when a pair has no entry. Subclasses override SetType, SetValue, SetHightlight and
 * IsSet to change how an item looks.
 */
using UnityEngine;

public class DeckUITopFilterBaseItem : MonoBehaviour
{
	/// <summary>
	/// List button backgrounds, chosen at random. BACK_HIGHLIGHT_NAME[0] replaces them while a
	/// button is pressed or highlighted.
	/// </summary>
	protected static readonly string[] BACK_NAME = new string[]
	{
		"SHX_sht_1", "SHX_sht_2", "SHX_sht_3"
	};
	
	protected static readonly string[] BACK_HIGHLIGHT_NAME = new string[]
	{
		"SHX_sht_2_0"
	};
	
	/// <summary>
	/// Profession backgrounds are indexed directly by profession value, in parallel with
	/// BACK_P_HIGHLIGHT_NAME, so values must be 0 to 6.
	/// </summary>
	protected static readonly string[] BACK_P_NAME = new string[]
	{
		"N_0_bq_1", "N_0_bq_1", "N_0_bq_1", "N_bq_1", "N_00_bq_1", "N_00_bq_1", "N_00_bq_1"
	};
	
	protected static readonly string[] BACK_P_HIGHLIGHT_NAME = new string[]
	{
		"N_0_bq_2", "N_0_bq_2", "N_0_bq_2", "N_bq_2", "N_00_bq_2", "N_00_bq_2", "N_00_bq_2"
	};
		
	/// <summary>
	/// Icon tables are indexed by value within a type. The lengths 9, 3 and 5 match the item counts
	/// DeckUITopFilterList builds for cost, class and rarity.
	/// </summary>
	protected static readonly string[] TYPE_COST_ICON = new string[]
	{
		"FY_0", "FY_1", "FY_2", "FY_3", "FY_4", "FY_5", "FY_6", "FY_7", "FY_8"
	};
	
	protected static readonly string[] TYPE_CLASS_ICON = new string[]
	{
		"SHX_FL_1", "SHX_FL_2", "SHX_FL_3"
	};
	
	protected static readonly string[] TYPE_RARITY_ICON = new string[]
	{
		"SHX_xyd_1", "SHX_xyd_2", "SHX_xyd_3", "SHX_xyd_4", "SHX_xyd_5"
	};
	
	protected static readonly string[] TYPE_KEYWORD_ICON = new string[]
	{
		"TY_icon_search"
	};
	
	protected static readonly string[] TYPE_PROFESSION_ICON = new string[]
	{
		"SHX_zhy_6", "SHX_zhy_1", "SHX_zhy_2", "SHX_zhy_5", "SHX_zhy_4", "SHX_zhy_3", "SHX_zhy_7"
	};
	
	/// <summary>
	/// Localization keys for class and rarity, where the array index equals the item value.
	/// </summary>
	protected static readonly string[] TYPE_CLASS_KEY = new string[]
	{
		"Creature", "Equipment", "Spell"
	};
	
	protected static readonly string[] TYPE_RARITY_KEY = new string[]
	{
		"Common", "Uncommon", "Rare", "Epic", "Legendary"
	};
		
	/// <summary>
	/// Type ids double as array indices (allFilterShow, ItemW, BGPosX, TYPE_STRING_KEY). Checks use
	/// "&lt;= NONE", so any negative type counts as no type.
	/// </summary>
	public const int FILTER_TYPE_NONE = -1;
	
	public const int FILTER_TYPE_COST = 0;
	public const int FILTER_TYPE_CLASS = 1;
	public const int FILTER_TYPE_RARITY = 2;
	public const int FILTER_TYPE_KEYWORD = 3;
	public const int FILTER_TYPE_PROFESSION = 4;
	
	public UISprite sprIcon;
	public UISprite sprBack;
	public UILabel lblString;
	
	public GameObject effPrefab;
	
	/// <summary>
	/// Defaults to 0, so an item never given a type reads as cost, and the base IsSet reports it as
	/// set.
	/// </summary>
	protected int iFilterType;
	protected int iFilterValue;
	
	protected string inputFilter;
	
	public bool isHighlight = false;
	protected static Color highlightColor = new Color(0.965f, 0.737f, 0f);
	
	
	public delegate void FilterItemClickDelegate(DeckUITopFilterBaseItem aItem);
	public FilterItemClickDelegate OnFilterItemClick;
	
    void Start()
    {
    }
    
    void Update()
    {
    }
	
	protected void SetStringColor(Color aColor)
	{
		lblString.color = aColor;
	}
	
	protected void SetIconColor(Color aColor)
	{
		sprIcon.color = aColor;
	}
	
	/// <summary>
	/// Returns the table entry, or an empty string for a negative input, an out-of-range value or a
	/// type without a table. For example, (COST, 3) gives TYPE_COST_ICON[3], and (COST, 9) gives
	/// "".
	/// </summary>
	public static string IconName(int aType, int aValue)
	{
		string tName = string.Empty;
		
		if (aType <= DeckUITopFilterBaseItem.FILTER_TYPE_NONE || aValue < 0)
		{
			return tName;
		}
		
		if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_COST && aValue < TYPE_COST_ICON.Length)
		{
			tName = TYPE_COST_ICON[aValue];
		}
		else if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_CLASS && aValue < TYPE_CLASS_ICON.Length)
		{
			tName = TYPE_CLASS_ICON[aValue];
		}
		else if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_RARITY && aValue < TYPE_RARITY_ICON.Length)
		{
			tName = TYPE_RARITY_ICON[aValue];
		}
		else if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_KEYWORD && aValue < TYPE_KEYWORD_ICON.Length)
		{
			tName = TYPE_KEYWORD_ICON[aValue];
		}
		else if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_PROFESSION && aValue < TYPE_PROFESSION_ICON.Length)
		{
			tName = TYPE_PROFESSION_ICON[aValue];
		}
		
		return tName;
	}
	
	/// <summary>
	/// Class and rarity return keys for Localization.Get. Cost returns its digits, with "+" from 8
	/// up (7 gives "7", 8 gives "8+"). Keyword and profession return an empty string.
	/// </summary>
	public string StringKey(int aType, int aValue)
	{
		string tName = string.Empty;
		
		if (aType <= DeckUITopFilterBaseItem.FILTER_TYPE_NONE || aValue < 0)
		{
			return tName;
		}
		
		if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_CLASS && aValue < TYPE_CLASS_KEY.Length)
		{
			tName = TYPE_CLASS_KEY[aValue];
		}
		else if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_RARITY && aValue < TYPE_RARITY_KEY.Length)
		{
			tName = TYPE_RARITY_KEY[aValue];
		}
		else if (aType == DeckUITopFilterBaseItem.FILTER_TYPE_COST)
		{
			tName = aValue.ToString();
			if (aValue >= 8)
			{
				tName += "+";
			}
		}
		
		return tName;
	}
	
	virtual public void SetType(int aType)
	{
		iFilterType = aType;
	}
	
	virtual public void SetValue(int aValue)
	{
		iFilterValue = aValue;
	}
	
	public int GetType()
	{
		return iFilterType;
	}
	
	/// <summary>
	/// The base rule counts only the type, so any non-negative type is set whatever its value.
	/// </summary>
	virtual public bool IsSet()
	{
		if (iFilterType <= DeckUITopFilterBaseItem.FILTER_TYPE_NONE)
		{
			return false;
		}
		return true;
	}
	
	public int GetValue()
	{
		return iFilterValue;
	}
	
	/// <summary>
	/// DeckUITopFilterState hides this with "new", so calls made through a base reference skip its
	/// label update.
	/// </summary>
	virtual public void SetStringValue(string aValue)
	{
		inputFilter = aValue;
	}
	
	virtual public string GetStringValue()
	{
		return inputFilter;
	}
	
	virtual public void SetHightlight(bool aIsHighlight)
	{
		isHighlight = aIsHighlight;
	}
}
