// Replacement of the NGUI UI kit: UILabel, a text widget. The text and its style are plain state.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField] string iText = "";
	[SerializeField] int iFontSize = 16;
	[SerializeField] Effect iEffectStyle = Effect.None;
	[SerializeField] Color iEffectColor = Color.black;
	[SerializeField] NGUIText.Alignment iAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] bool iApplyGradient = false;

	public string text
	{
		get { return iText; }
		set { iText = value ?? ""; }
	}

	public int fontSize
	{
		get { return iFontSize; }
		// Stored as given; NGUI clamps the font size to 0 through 256.
		set { iFontSize = value; }
	}

	public Effect effectStyle
	{
		get { return iEffectStyle; }
		set { iEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return iEffectColor; }
		set { iEffectColor = value; }
	}

	public NGUIText.Alignment alignment
	{
		get { return iAlignment; }
		set { iAlignment = value; }
	}

	public bool applyGradient
	{
		get { return iApplyGradient; }
		set { iApplyGradient = value; }
	}
}
