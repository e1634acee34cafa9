// Replacement of the NGUI UI kit: TweenColor, tweens the colour of the object's widget (the first
// UIWidget on it or below it).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget iWidget;
	Color iColor = Color.white;

	UIWidget widget
	{
		get
		{
			if (iWidget == null)
			{
				iWidget = gameObject.GetComponentInChildren<UIWidget>(true);
			}
			return iWidget;
		}
	}

	public Color value
	{
		get { return widget != null ? widget.color : iColor; }
		set
		{
			iColor = value;
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
