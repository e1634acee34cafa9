// Replacement of the NGUI UI kit: UIWidget, the base of everything drawn. Colour, size, pivot and
// depth are plain values; there is no rendering.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color iColor = Color.white;
	[SerializeField] Pivot iPivot = Pivot.Center;
	[SerializeField] int iWidth = 100;
	[SerializeField] int iHeight = 100;
	[SerializeField] int iDepth = 0;
	[SerializeField] Material iMaterial;
	[SerializeField] Texture iTexture;

	public Color color
	{
		get { return iColor; }
		set { iColor = value; }
	}

	public override float alpha
	{
		get { return iColor.a; }
		set { iColor.a = System.Math.Clamp(value, 0f, 1f); }
	}

	public int depth
	{
		get { return iDepth; }
		set { iDepth = value; }
	}

	public int width
	{
		get { return iWidth; }
		set { iWidth = value; }
	}

	public int height
	{
		get { return iHeight; }
		set { iHeight = value; }
	}

	public Pivot pivot
	{
		get { return iPivot; }
		set { iPivot = value; }
	}

	/// <summary>
	/// Where the pivot sits inside the widget: x 0 left to 1 right, y 0 bottom to 1 top.
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			float x = 0.5f;
			float y = 0.5f;
			if (iPivot == Pivot.TopLeft || iPivot == Pivot.Left || iPivot == Pivot.BottomLeft)
			{
				x = 0f;
			}
			else if (iPivot == Pivot.TopRight || iPivot == Pivot.Right || iPivot == Pivot.BottomRight)
			{
				x = 1f;
			}
			if (iPivot == Pivot.TopLeft || iPivot == Pivot.Top || iPivot == Pivot.TopRight)
			{
				y = 1f;
			}
			else if (iPivot == Pivot.BottomLeft || iPivot == Pivot.Bottom || iPivot == Pivot.BottomRight)
			{
				y = 0f;
			}
			return new Vector2(x, y);
		}
	}

	// Nothing is drawn, so no widget has a draw call.
	public UIDrawCall drawCall
	{
		get { return null; }
	}

	public virtual Material material
	{
		get { return iMaterial; }
		set { iMaterial = value; }
	}

	public virtual Texture mainTexture
	{
		get { return iTexture; }
		set { iTexture = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public virtual void MakePixelPerfect()
	{
	}

	/// <summary>
	/// The widget's rectangle in its own local space.
	/// </summary>
	public Bounds CalculateBounds()
	{
		Vector2 po = pivotOffset;
		Vector3 center = new Vector3((0.5f - po.x) * iWidth, (0.5f - po.y) * iHeight, 0f);
		return new Bounds(center, new Vector3(iWidth, iHeight, 0f));
	}
}
