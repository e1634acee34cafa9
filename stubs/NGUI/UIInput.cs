// Replacement of the NGUI UI kit: UIInput, an editable text field. The typed text is plain state, shown
// as NGUI's is in the label the input carries (the hint while empty); onSubmit runs when the text is
// submitted (the return key).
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
		set
		{
			iValue = value ?? "";
			UILabel[] labels = GetComponents<UILabel>();
			if (labels.Length > 0)
			{
				labels[0].text = iValue.Length > 0 ? iValue : iDefaultText;
			}
		}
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
