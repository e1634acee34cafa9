// Replacement of the NGUI UI kit: UIButtonColor, the base of buttons. It holds whether the control
// takes input; the colour changes it made are not drawn here.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}
}
