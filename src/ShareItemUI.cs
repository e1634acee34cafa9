using UnityEngine;

/// <summary>
/// The share panel of the reception overlay: the screenshot taken for the share with its title and
/// text.
/// </summary>
public class ShareItemUI : MonoBehaviour
{
	public UILabel lblTitle;
	public UILabel lblInfo;
	public UITexture texShot;

	public void Show(string title, string info, Texture2D img)
	{
		lblTitle.text = title;
		lblInfo.text = info;
		texShot.mainTexture = img;
	}

	/// <summary>
	/// Also the panel's own close button.
	/// </summary>
	public void Close()
	{
		NGUITools.SetActive(gameObject, false);
		texShot.mainTexture = null;
	}
}
