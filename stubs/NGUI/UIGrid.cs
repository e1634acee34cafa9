// Replacement of the NGUI UI kit: UIGrid, lays its children out in cells of cellWidth by cellHeight,
// in sibling order (or by name when sorting is Alphabetic). Positions are plain local positions.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;
	public OnReposition onReposition;

	bool iReposition = false;

	public bool repositionNow
	{
		get { return iReposition; }
		set { iReposition = value; }
	}

	/// <summary>
	/// The children the grid lays out (with hideInactive, the active ones), in layout order.
	/// </summary>
	public List<Transform> GetChildList()
	{
		return ChildList(transform, hideInactive, sorting);
	}

	// The children of t in sibling order (or by name when Alphabetic), without the inactive ones when hideInactive.
	internal static List<Transform> ChildList(Transform t, bool hideInactive, Sorting sorting)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		if (sorting == Sorting.Alphabetic)
		{
			SortByName(list);
		}
		return list;
	}

	/// <summary>
	/// The child at index in GetChildList's order, or null.
	/// </summary>
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (iReposition)
		{
			Reposition();
		}
	}

	public virtual void Reposition()
	{
		iReposition = false;
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform child = list[i];
			float z = child.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
			{
				child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			}
			else
			{
				child.localPosition = new Vector3(cellWidth * y, -cellHeight * x, z);
			}
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}

	// Stable insertion sort by name.
	static void SortByName(List<Transform> list)
	{
		for (int i = 1; i < list.Count; i++)
		{
			Transform t = list[i];
			int j = i - 1;
			while (j >= 0 && string.CompareOrdinal(list[j].name, t.name) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = t;
		}
	}
}
