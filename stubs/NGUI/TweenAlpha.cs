// Replacement of the NGUI UI kit: TweenAlpha, tweens the alpha of the object's widget or panel (the
// first UIRect on it or below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect iRect;
	float iAlpha = 1f;

	UIRect rect
	{
		get
		{
			if (iRect == null)
			{
				iRect = gameObject.GetComponentInChildren<UIRect>(true);
			}
			return iRect;
		}
	}

	public float value
	{
		get { return rect != null ? rect.alpha : iAlpha; }
		set
		{
			iAlpha = value;
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
