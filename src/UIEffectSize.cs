using UnityEngine;

/// <summary>
/// An effect used at several sizes: Resize scales it to sizes[type] (1 where no size is given),
/// e.g. type 1 on the trial list's cards.
/// </summary>
public class UIEffectSize : MonoBehaviour
{
	public float[] sizes;

	public void Resize(int aType)
	{
		float size = 1;
		if (sizes != null && aType >= 0 && aType < sizes.Length)
		{
			size = sizes[aType];
		}
		transform.localScale = new Vector3(size, size, size);
	}
}
