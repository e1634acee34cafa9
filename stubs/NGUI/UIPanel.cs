// Replacement of the NGUI UI kit: UIPanel, the root of a group of widgets with its own alpha, depth
// and clipping region. The clip values are plain state: nothing is clipped or drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float iAlpha = 1f;
	[SerializeField] int iDepth = 0;
	[SerializeField] UIDrawCall.Clipping iClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector2 iClipOffset = Vector2.zero;
	[SerializeField] Vector2 iClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector4 iClipRange = new Vector4(0f, 0f, 300f, 200f);

	public override float alpha
	{
		get { return iAlpha; }
		set { iAlpha = System.Math.Clamp(value, 0f, 1f); }
	}

	public int depth
	{
		get { return iDepth; }
		set { iDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return iClipping; }
		set { iClipping = value; }
	}

	public Vector2 clipOffset
	{
		get { return iClipOffset; }
		set { iClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return iClipSoftness; }
		set { iClipSoftness = value; }
	}

	/// <summary>
	/// Centre x, y and size z (width), w (height) of the clip area in the panel's space.
	/// </summary>
	public Vector4 baseClipRegion
	{
		get { return iClipRange; }
		set { iClipRange = value; }
	}

	/// <summary>
	/// The clip area moved by clipOffset.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(iClipRange.x + iClipOffset.x, iClipRange.y + iClipOffset.y, iClipRange.z, iClipRange.w); }
	}

	public void Refresh()
	{
	}
}
