using UnityEngine;

/// <summary>
/// Runs texts one after another from right to left through a strip mWidth wide. After the last
/// text it starts again (mIsLoop) or calls ScrollFinished.
/// </summary>
public class UIScrollText : MonoBehaviour
{
	public delegate void ScrollFinishedDelegate();

	public UILabel mLabel;
	public float mWidth = 800;
	public float mSpeed = 120;
	public bool mIsLoop = true;
	public ScrollFinishedDelegate ScrollFinished;

	private string[] iContent;
	private int iIndex;
	private bool iScrolling;

	/// <summary>
	/// A text already running goes on; the next NewText starts from the first new one.
	/// </summary>
	public void SetContent(string[] aContent)
	{
		iContent = aContent;
		iIndex = 0;
	}

	public void NewText()
	{
		if (iContent == null || iIndex >= iContent.Length)
		{
			iScrolling = false;
			NGUITools.SetActive(mLabel.gameObject, false);
			if (ScrollFinished != null)
			{
				ScrollFinished();
			}
			return;
		}
		NGUITools.SetActive(mLabel.gameObject, true);
		mLabel.text = iContent[iIndex];
		// The label enters at the right edge of the strip.
		mLabel.transform.localPosition = new Vector3(mWidth / 2, mLabel.transform.localPosition.y, mLabel.transform.localPosition.z);
		iScrolling = true;
	}

	private void Update()
	{
		if (!iScrolling)
		{
			return;
		}
		Vector3 pos = mLabel.transform.localPosition;
		pos.x -= mSpeed * Time.deltaTime;
		mLabel.transform.localPosition = pos;
		// Out once its right end has passed the left edge.
		if (pos.x + mLabel.width < -mWidth / 2)
		{
			iIndex++;
			if (mIsLoop && iContent != null && iIndex >= iContent.Length)
			{
				iIndex = 0;
			}
			NewText();
		}
	}
}
