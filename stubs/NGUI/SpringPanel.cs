// Replacement of the NGUI UI kit: SpringPanel, eases a scroll view's panel to a target position over
// frames, moving its clip offset the other way so the clip area follows the content, then disables
// itself and runs onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	bool iBegun = false;

	/// <summary>
	/// Starts (or retargets) the spring on go.
	/// </summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.iBegun = true;
		sp.enabled = true;
		return sp;
	}

	// Only Begin starts a spring; one merely added stays still.
	void Awake()
	{
		if (!iBegun)
		{
			enabled = false;
		}
	}

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float step = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 after = before + (target - before) * step;
		bool done = Vector3.Distance(after, target) < 0.5f;
		if (done)
		{
			after = target;
		}
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 offset = panel.clipOffset;
			panel.clipOffset = new Vector2(offset.x - (after.x - before.x), offset.y - (after.y - before.y));
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}
}
