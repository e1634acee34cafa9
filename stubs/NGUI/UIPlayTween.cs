// Replacement of the NGUI UI kit: UIPlayTween, plays together the tweens of its object (and of its
// children with includeChildren) that belong to its tweenGroup.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public int tweenGroup = 0;
	public bool includeChildren = false;

	public void Play(bool forward)
	{
		UITweener[] tweens = includeChildren ? GetComponentsInChildren<UITweener>() : GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++)
		{
			if (tweens[i].tweenGroup == tweenGroup)
			{
				tweens[i].Play(forward);
			}
		}
	}
}
