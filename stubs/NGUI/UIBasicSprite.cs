// Replacement of the NGUI UI kit: UIBasicSprite, the base of sprite and texture widgets.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[SerializeField] Flip iFlip = Flip.Nothing;
	[SerializeField] float iFillAmount = 1f;

	public Flip flip
	{
		get { return iFlip; }
		set { iFlip = value; }
	}

	public float fillAmount
	{
		get { return iFillAmount; }
		set { iFillAmount = System.Math.Clamp(value, 0f, 1f); }
	}
}
