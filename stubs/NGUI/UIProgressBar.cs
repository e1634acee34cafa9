// Replacement of the NGUI UI kit: UIProgressBar, a bar filled from 0 to 1; onChange runs when the
// value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float iValue = 1f;

	public float value
	{
		get { return iValue; }
		set
		{
			float val = System.Math.Clamp(value, 0f, 1f);
			if (iValue != val)
			{
				iValue = val;
				EventDelegate.Execute(onChange);
			}
		}
	}
}
