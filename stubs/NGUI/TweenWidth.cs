// Replacement of the NGUI UI kit: TweenWidth, tweens the width of the object's widget.
using UnityEngine;

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	UIWidget iWidget;
	int iWidth = 100;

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
		get { return widget != null ? widget.width : iWidth; }
		set
		{
			iWidth = value;
			if (widget != null)
			{
				widget.width = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = (int)System.Math.Round(from + (to - from) * factor);
	}
}
