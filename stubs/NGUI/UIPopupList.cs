// Replacement of the NGUI UI kit: UIPopupList, a drop-down list of texts with data. Choosing an item
// (setting value) runs onChange with current set to the list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string iSelection;
	object iData;

	public string value
	{
		get { return iSelection; }
		set
		{
			iSelection = value;
			int index = items.IndexOf(value);
			iData = index >= 0 && index < itemData.Count ? itemData[index] : null;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	/// <summary>
	/// The data of the chosen item.
	/// </summary>
	public object data
	{
		get { return iData; }
	}
}
