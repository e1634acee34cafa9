// Replacement of the NGUI UI kit: UITexture, a widget showing a whole texture (mainTexture).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Rect iUVRect = new Rect(0f, 0f, 1f, 1f);

	public Rect uvRect
	{
		get { return iUVRect; }
		set { iUVRect = value; }
	}
}
