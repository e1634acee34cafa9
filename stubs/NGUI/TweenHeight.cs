// Replacement of the NGUI UI kit: TweenHeight, tweens the height of the object's widget.
using UnityEngine;

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	UIWidget iWidget;
	int iHeight = 100;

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

	public int value
	{
		get { return widget != null ? widget.height : iHeight; }
		set
		{
			iHeight = value;
			if (widget != null)
			{
				widget.height = value;
			}
		}
	}

	/// <summary>
	/// Only sets the height; NGUI's TweenHeight can also make a parent table reposition
	/// (updateTable).
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = (int)System.Math.Round(from + (to - from) * factor);
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = UITweener.Begin<TweenHeight>(widget.gameObject, duration);
		comp.iWidget = widget;
		comp.from = widget.height;
		comp.to = height;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
