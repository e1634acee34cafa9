/*
 * Describes one shop merchandise entry with display text, icons, price and counts. Entries form a
 * tree through childs, a list that AddChild creates on first use, so a leaf entry has a null
 * childs.
 */
using System.Collections.Generic;



public class ShopItem

{

	// <summary>

	/// The merchandise identifier.

	// </summary>

	public int merchandiseId;

	public int type;

	public int parent;

	public string icon;

	public string iconHighlight;

	public string name;

	public string desc;

    public string desc1;

    public float price;



	public int count;

	public int vip;

	public string bundleId;

	

	public List<ShopItem> childs;

	public ShopItem()

	{

	}

	

	public const int SHOP_TYPE_GOLD = 1;//元宝

	public const int SHOP_TYPE_MONEY = 2; //金币

	public const int SHOP_TYPE_CHARGE = 3; //直充



	public void AddChild(ShopItem item)

	{

		if (childs == null)

		{

			childs = new List<ShopItem>();

		}

		childs.Add(item);

	}

}
