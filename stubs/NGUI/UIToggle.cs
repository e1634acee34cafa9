// Replacement of the NGUI UI kit: UIToggle, a checkbox or, with a group number, one of a set of radio
// buttons. Before Start, setting value only changes startsActive; Start applies startsActive (and so
// runs onChange once). Switching one toggle of a group on switches the others of that group off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	static List<UIToggle> iEnabledToggles = new List<UIToggle>();

	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool iIsActive = true;
	bool iStarted = false;

	public bool value
	{
		get { return iStarted ? iIsActive : startsActive; }
		set
		{
			if (!iStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value || optionCanBeNone)
			{
				Set(value);
			}
		}
	}

	void OnEnable()
	{
		iEnabledToggles.Add(this);
	}

	void OnDisable()
	{
		iEnabledToggles.Remove(this);
	}

	void Start()
	{
		if (!iStarted)
		{
			iIsActive = !startsActive;
			iStarted = true;
			Set(startsActive);
		}
	}

	/// <summary>
	/// A click toggles the value; in a group it only switches this one on.
	/// </summary>
	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	void Set(bool state)
	{
		if (!iStarted)
		{
			startsActive = state;
			return;
		}
		if (iIsActive == state)
		{
			return;
		}
		if (state && group != 0)
		{
			for (int i = 0; i < iEnabledToggles.Count; )
			{
				UIToggle other = iEnabledToggles[i];
				if (other != this && other.group == group)
				{
					other.Set(false);
				}
				// Handlers may switch toggles off, which shrinks the list.
				if (i < iEnabledToggles.Count && iEnabledToggles[i] == other)
				{
					i++;
				}
			}
		}
		iIsActive = state;
		UIToggle previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}
}
