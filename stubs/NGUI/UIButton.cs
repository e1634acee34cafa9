// Replacement of the NGUI UI kit: UIButton. A click (the OnClick message the touch system sends to
// the button's object) runs onClick while the button is enabled. Disabling it turns its collider off.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string pressedSprite;

	[SerializeField] string iNormalSprite;
	[SerializeField] bool iDisabled = false;

	/// <summary>
	/// True while the component is enabled, not switched off and its collider (if any) is on.
	/// </summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled || iDisabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			iDisabled = !value;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
		}
	}

	/// <summary>
	/// The sprite shown while the button is idle; setting it also shows it on the button's sprite.
	/// </summary>
	public string normalSprite
	{
		get { return iNormalSprite; }
		set
		{
			iNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
			{
				sprite.spriteName = value;
			}
		}
	}

	protected virtual void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
