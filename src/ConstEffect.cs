/*
 * Shows an effect under the first display layer for its duration, turns on the next object when
 * its time comes, then hides itself and moves to a new parent.
 */
using UnityEngine;

/// <summary>
/// 固定時間播放然後隱藏的特效 不會並回原父物件只會隱藏
/// </summary>
public class ConstEffect : Effect {
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init(Transform start, Transform parent = null, Transform end = null) {
		base.Init(start, parent, end);
		transform.parent = EffectManager.showLayer[0];
	}
	/// <summary>
	/// 由父類調用
	/// </summary>
	protected override void Update() {
		if (duration == 0 && nextTime < 0) {
			return;
		}
		iTime += Time.deltaTime;
		float t = (nextTime >= 0) ? nextTime : duration;
		if (iTime > t && iNext != null) {
			NGUITools.SetActive(iNext, true);
		}
		if (iTime > duration && duration > 0) {
			NGUITools.SetActive(gameObject, false);
			// Without a hideConst holder, the hidden effect stays under the display layer.
			if (EffectManager.hideConst != null) {
				transform.parent = EffectManager.hideConst;
			}
		}
	}
}
