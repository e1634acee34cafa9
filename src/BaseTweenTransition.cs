using UnityEngine;

/// <summary>
/// Swaps panels with their own tweens, on an object made for the one change. The outgoing panels'
/// tweens play in reverse and the panels are hidden (or destroyed, IsDestoryTransitionOut); then
/// the incoming panels are shown and their tweens play forward; then the object removes itself.
/// An Immediately flag, or no tweens, skips that side's tweens. The fields are filled after
/// AddComponent, so the change starts in Start.
/// </summary>
public class BaseTweenTransition : MonoBehaviour
{
	public GameObject[] TransitionIn;
	public GameObject[] TransitionOut;
	public UITweener[] TransitionInTweener;
	public UITweener[] TransitionOutTweener;
	public bool IsImmediatelyTransitionIn;
	public bool IsImmediatelyTransitionOut;
	public bool IsDestoryTransitionOut;

	// 1 the outgoing tweens play, 2 the incoming tweens play, 3 done.
	private int iState;

	private void Start()
	{
		if (IsImmediatelyTransitionOut || !PlayTweens(TransitionOutTweener, false))
		{
			HideOut();
			ShowIn();
		}
		else
		{
			iState = 1;
		}
	}

	private void Update()
	{
		if (iState == 1 && IsFinished(TransitionOutTweener))
		{
			HideOut();
			ShowIn();
		}
		else if (iState == 2 && IsFinished(TransitionInTweener))
		{
			iState = 3;
			Destroy(gameObject);
		}
	}

	private void HideOut()
	{
		if (TransitionOut == null)
		{
			return;
		}
		for (int i = 0; i < TransitionOut.Length; i++)
		{
			if (IsDestoryTransitionOut)
			{
				NGUITools.Destroy(TransitionOut[i]);
			}
			else
			{
				NGUITools.SetActive(TransitionOut[i], false);
			}
		}
	}

	private void ShowIn()
	{
		if (TransitionIn != null)
		{
			for (int i = 0; i < TransitionIn.Length; i++)
			{
				NGUITools.SetActive(TransitionIn[i], true);
			}
		}
		if (IsImmediatelyTransitionIn || !PlayTweens(TransitionInTweener, true))
		{
			iState = 3;
			Destroy(gameObject);
		}
		else
		{
			iState = 2;
		}
	}

	/// <summary>
	/// Forward tweens start from their beginning; reverse ones run back from where they stand.
	/// False when there is nothing to play.
	/// </summary>
	private bool PlayTweens(UITweener[] tweens, bool forward)
	{
		if (tweens == null || tweens.Length <= 0)
		{
			return false;
		}
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].Play(forward);
			if (forward)
			{
				tweens[i].ResetToBeginning();
			}
		}
		return true;
	}

	/// <summary>
	/// A tween on a hidden object never runs, so it counts as finished.
	/// </summary>
	private bool IsFinished(UITweener[] tweens)
	{
		for (int i = 0; i < tweens.Length; i++)
		{
			if (tweens[i] != null && tweens[i].enabled && tweens[i].gameObject.activeInHierarchy)
			{
				return false;
			}
		}
		return true;
	}
}
