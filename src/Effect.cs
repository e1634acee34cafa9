using UnityEngine;

/// <summary>
/// Base of the timed effects: it plays for duration seconds and then hides, and shows iNext
/// after nextTime (or duration when nextTime is negative). A duration of 0 plays until stopped.
/// </summary>
public class Effect : BaseEffect {
	public float duration;
	public float nextTime = -1f;

	protected Transform iEnd;
	protected GameObject iNext;
	protected float iTime;

	/// <summary>
	/// Places the effect on start and restarts it. Subclasses choose the parent.
	/// </summary>
	public override void Init(Transform start, Transform parent = null, Transform end = null) {
		iEnd = end;
		if (start != null) {
			transform.position = start.position;
		}
		Reset();
	}

	public override void SetNext(GameObject next, Transform end) {
		iNext = next;
		if (iNext != null) {
			NGUITools.SetActive(iNext, false);
			BaseEffect be = iNext.GetComponent<BaseEffect>();
			if (be != null) {
				be.Init(end, null, end);
			}
		}
	}

	public override void Reset() {
		iTime = 0f;
		NGUITools.SetActive(gameObject, true);
	}

	public override void Stop() {
		NGUITools.SetActive(gameObject, false);
	}

	public override void Destroy() {
		NGUITools.SetActive(gameObject, false);
		Object.Destroy(gameObject);
	}

	public override float GetDuration() {
		return duration;
	}

	public override void EndToStop() {
		Stop();
	}

	protected virtual void Update() {
		if (duration == 0 && nextTime < 0) {
			return;
		}
		iTime += Time.deltaTime;
		float t = (nextTime >= 0) ? nextTime : duration;
		if (iTime > t && iNext != null) {
			NGUITools.SetActive(iNext, true);
			iNext = null;
		}
		if (iTime > duration && duration > 0) {
			NGUITools.SetActive(gameObject, false);
		}
	}
}
