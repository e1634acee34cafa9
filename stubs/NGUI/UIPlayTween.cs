// Replacement of the NGUI UI kit: UIPlayTween, plays together the tweens of its target (its own object unless
// tweenTarget is set; with includeChildren, its children's too) that belong to its tweenGroup, when Play is called or
// its object is clicked while it is enabled. playDirection Reverse turns Play's way round; Toggle turns each tween
// round (forward from its start). ifDisabledOnPlay EnableThenPlay shows a hidden target before playing;
// disableWhenFinished DisableAfterReverse hides it again once its tweens stand finished after playing in reverse
// (however they were played).
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;

	void OnClick()
	{
		if (enabled)
		{
			Play(true);
		}
	}

	void Update()
	{
		GameObject go = Target();
		if (disableWhenFinished == DisableCondition.DoNotDisable || !go.activeSelf)
		{
			return;
		}
		UITweener[] tweens = Tweens(go);
		bool finished = false;
		for (int i = 0; i < tweens.Length; i++)
		{
			if (tweens[i].tweenGroup != tweenGroup)
			{
				continue;
			}
			if (tweens[i].enabled || (int)tweens[i].direction != (int)disableWhenFinished)
			{
				return;
			}
			finished = true;
		}
		if (finished)
		{
			NGUITools.SetActive(go, false);
		}
	}

	public void Play(bool forward)
	{
		GameObject go = Target();
		if (!go.activeSelf && ifDisabledOnPlay == EnableCondition.EnableThenPlay)
		{
			NGUITools.SetActive(go, true);
		}
		UITweener[] tweens = Tweens(go);
		for (int i = 0; i < tweens.Length; i++)
		{
			if (tweens[i].tweenGroup != tweenGroup)
			{
				continue;
			}
			if (playDirection == Direction.Toggle)
			{
				tweens[i].Toggle();
			}
			else
			{
				tweens[i].Play(forward == (playDirection == Direction.Forward));
			}
		}
	}

	GameObject Target()
	{
		return tweenTarget != null ? tweenTarget : gameObject;
	}

	UITweener[] Tweens(GameObject go)
	{
		return includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
	}
}
