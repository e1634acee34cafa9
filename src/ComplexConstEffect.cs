/*
 * Plays an effect under the first display layer for a fixed time, turning on the next object and
 * the staged children along the way, then hides itself.
 */
using UnityEngine;

/// <summary>
/// 會延遲播放的連續特效使用在特效中有正向連續如果與其他特效反向會有問題
/// </summary>
public class ComplexConstEffect : Effect {
	/// <summary>
	/// 延遲特效
	/// </summary>
	public GameObject[] delayEffect;
	/// <summary>
	/// 延遲時間
	/// </summary>
	public float[] delayTime;

	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init(Transform start, Transform parent = null, Transform end = null) {
		base.Init(start, parent, end);
		transform.parent = EffectManager.showLayer[0];
	}
	/// <summary>
	/// 重置
	/// </summary>
	public override void Reset() {
		for (int i = 0; i < delayEffect.Length; ++i) {
			NGUITools.SetActive(delayEffect[i], false);
		}
		base.Reset();
	}
	/// <summary>
	/// 由父類調用
	/// </summary>
	protected override void Update() {
		// This replaces the base loop: nothing advances when there is neither a duration nor a
		// non-negative nextTime.
		if (duration == 0 && nextTime < 0) {
			return;
		}
		iTime += Time.deltaTime;
		// A non-negative nextTime sets when iNext fires; otherwise iNext fires when the duration
		// runs out.
		float t = (nextTime >= 0) ? nextTime : duration;
		if (iTime > t && iNext != null) {
			NGUITools.SetActive(iNext, true);
		}
		if (iTime > duration && duration > 0) {
			NGUITools.SetActive(gameObject, false);
		}
		for (int i = 0; i < delayEffect.Length; ++i) {
			if (iTime > delayTime[i]) {
				NGUITools.SetActive(delayEffect[i], true);
			}
		}
	}
}
