/*
 * Turns every child in angelEffect about z toward a target. It either flips the child to 180 when
 * the target is below the start, or uses the signed angle between up and the start-to-target
 * offset.
 */
using UnityEngine;

/// <summary>
/// 走動角度播放特效
/// </summary>
public class AngelEffect : Effect {
	/// <summary>
	/// 特效開口方向
	/// </summary>
	public GameObject[] angelEffect;
	/// <summary>
	/// true:對象位置; false:起始位置
	/// </summary>
	public bool angelDir;

	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init(Transform start, Transform parent = null, Transform end = null) {
		base.Init(start, parent, end);
		if (parent != null) {
			transform.parent = parent;
			transform.localScale = Vector3.one;//防止UI實例化縮放比例不為1
		}
		//特效方向
		if (iEnd == null) {
			iEnd = parent;
		}
		if (angelEffect != null) {
			float angel = 0;
			// Both branches read iEnd, so end or parent must be non-null by this point.
			if (angelDir) {
				Vector3 p = iEnd.position;
				if (p.y < start.position.y) {
					angel = 180;
				}
			} else {
				Vector3 offset = iEnd.position - start.position;
				angel = Vector3.Angle(offset, Vector3.up);
				if (offset.x > 0) {
					angel = -angel;
				}
			}
			for (int i = 0; i < angelEffect.Length; ++i) {
				angelEffect[i].transform.localEulerAngles = new Vector3(0, 0, angel);
			}
		}
	}
}
