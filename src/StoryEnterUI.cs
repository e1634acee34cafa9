using UnityEngine;

/// <summary>
/// The name of the map area under the finger; null or empty hides it.
/// </summary>
public class StoryEnterUI : MonoBehaviour
{
	public UILabel lblName;

	public void SetText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			NGUITools.SetActive(lblName.gameObject, false);
		}
		else
		{
			lblName.text = text;
			NGUITools.SetActive(lblName.gameObject, true);
		}
	}
}
