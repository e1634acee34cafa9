using UnityEngine;

/// <summary>
/// A background that cross-fades: texCurrent shows the current texture, and texNext fades in over
/// it with the next one, which then becomes the current one.
/// </summary>
public class UITextureTransition : MonoBehaviour
{
	public UITexture texCurrent;
	public UITexture texNext;

	private float iTimer;
	private float iDuration;
	private bool iFading;
	private EventDelegate.Callback iOnFinished;

	public void SetCurrentTexture(Texture aTex)
	{
		iFading = false;
		texCurrent.mainTexture = aTex;
		texCurrent.alpha = 1;
		texNext.alpha = 0;
	}

	/// <summary>
	/// The current texture stays aDelay seconds, then the next one fades in over aDuration seconds
	/// and aOnFinished is called.
	/// </summary>
	public void SetNextTexture(Texture aTex, float aDuration, float aDelay, EventDelegate.Callback aOnFinished)
	{
		texNext.mainTexture = aTex;
		texNext.alpha = 0;
		iDuration = aDuration;
		iTimer = -aDelay;
		iOnFinished = aOnFinished;
		iFading = true;
	}

	private void Update()
	{
		if (!iFading)
		{
			return;
		}
		iTimer += Time.deltaTime;
		if (iTimer < 0)
		{
			return;
		}
		float factor = iDuration > 0 ? iTimer / iDuration : 1;
		if (factor < 1)
		{
			texNext.alpha = factor;
			texCurrent.alpha = 1 - factor;
			return;
		}
		SetCurrentTexture(texNext.mainTexture);
		if (iOnFinished != null)
		{
			iOnFinished();
		}
	}
}
