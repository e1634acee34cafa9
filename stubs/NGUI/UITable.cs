// Replacement of the NGUI UI kit: UITable, lays its children out in rows of `columns` (one column
// when 0), going down, each child taking the room its widgets need plus padding. Children are taken
// in sibling order (or by name when sorting is Alphabetic); inactive ones are skipped when
// hideInactive. Positions are plain local positions.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public UIGrid.Sorting sorting = UIGrid.Sorting.None;
	public bool hideInactive = true;
	public OnReposition onReposition;

	bool iReposition = false;

	public bool repositionNow
	{
		get { return iReposition; }
		set { iReposition = value; }
	}

	public List<Transform> GetChildList()
	{
		return UIGrid.ChildList(transform, hideInactive, sorting);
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
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int column = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform child = list[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
			Vector3 scale = child.localScale;
			float w = b.size.x * scale.x;
			float h = b.size.y * scale.y;
			child.localPosition = new Vector3(x + padding.x - b.min.x * scale.x, y - padding.y - b.max.y * scale.y, child.localPosition.z);
			x += w + padding.x * 2f;
			if (h + padding.y * 2f > rowHeight)
			{
				rowHeight = h + padding.y * 2f;
			}
			if (columns <= 0 || ++column >= columns)
			{
				column = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}
}
