using UnityEngine;

/// <summary>
/// Plays the sprite frames once, forward from the first (ResetToBeginning) or backward from the
/// last (ResetToEnding), and stops on the other end; the card slot doors open and close so.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimExtra : MonoBehaviour
{
	public string[] frames;
	public float framesPerSecond = 20;

	private UISprite iSprite;
	private int iIndex;
	// 1 forward, -1 backward, 0 stopped.
	private int iStep;
	private float iDelta;

	public void ResetToBeginning()
	{
		Play(0, 1);
	}

	public void ResetToEnding()
	{
		Play(frames.Length - 1, -1);
	}

	private void Play(int index, int step)
	{
		if (iSprite == null)
		{
			iSprite = GetComponent<UISprite>();
		}
		iIndex = index;
		iStep = step;
		iDelta = 0;
		if (iIndex >= 0 && iIndex < frames.Length)
		{
			iSprite.spriteName = frames[iIndex];
		}
		else
		{
			iStep = 0;
		}
	}

	private void Update()
	{
		if (iStep == 0 || framesPerSecond <= 0)
		{
			return;
		}
		iDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (iDelta >= rate && iStep != 0)
		{
			iDelta -= rate;
			int next = iIndex + iStep;
			if (next < 0 || next >= frames.Length)
			{
				iStep = 0;
			}
			else
			{
				iIndex = next;
				iSprite.spriteName = frames[iIndex];
			}
		}
	}
}
