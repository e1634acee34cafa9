// Replacement of the NGUI UI kit: NGUIMath, the kit's layout arithmetic.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// The box around the active widgets of trans and its children, in trans's local space (positions
	/// and scales of the objects between; rotations are ignored). Zero-sized when there are none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		bool found = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		for (int i = 0; i < widgets.Length; i++)
		{
			UIWidget w = widgets[i];
			if (!w.enabled)
			{
				continue;
			}
			Vector2 po = w.pivotOffset;
			float left = -po.x * w.width;
			float bottom = -po.y * w.height;
			Vector3 a = ToParentSpace(w.transform, trans, new Vector3(left, bottom, 0f));
			Vector3 b = ToParentSpace(w.transform, trans, new Vector3(left + w.width, bottom + w.height, 0f));
			if (!found)
			{
				min = a;
				max = a;
				found = true;
			}
			Encapsulate(ref min, ref max, a);
			Encapsulate(ref min, ref max, b);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	static Vector3 ToParentSpace(Transform t, Transform root, Vector3 p)
	{
		while (t != null && t != root)
		{
			Vector3 s = t.localScale;
			p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
			t = t.parent;
		}
		return p;
	}

	static void Encapsulate(ref Vector3 min, ref Vector3 max, Vector3 p)
	{
		min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
		max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
	}
}
