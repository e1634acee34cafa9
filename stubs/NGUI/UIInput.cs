// Replacement of the NGUI UI kit: UIInput, an editable text field. The typed text is plain state;
// onSubmit runs when the text is submitted (the return key).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : UIWidgetContainer
{
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string iValue = "";
	[SerializeField] string iDefaultText = "";

	public string value
	{
		get { return iValue; }
		set { iValue = value ?? ""; }
	}

	/// <summary>
	/// The grey hint shown while the field is empty.
	/// </summary>
	public string defaultText
	{
		get { return iDefaultText; }
		set { iDefaultText = value ?? ""; }
	}
}
