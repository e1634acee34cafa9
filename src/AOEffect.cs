/*
 * Positions and orients a flash effect. Init parents the effect, hides the delayed children and
 * turns the angle-limited children toward the target. Update shows each delayed child once its
 * delay has passed. SetStartPlayer moves the child groups onto creature or layer positions. Init
 * must run before Update, because Update depends on the delay state that Init sets up.
 */
using UnityEngine;

/// <summary>
/// 普通和技能閃光
/// </summary>
public class AOEffect : Effect {
	/// <summary>
	/// 攻擊對象的特效
	/// </summary>
	public GameObject[] enEffect;
	/// <summary>
	/// 施放對象的特效
	/// </summary>
	public GameObject[] meEffect;
	/// <summary>
	/// 無對象的特效
	/// </summary>
	public GameObject[] neEffect;
	/// <summary>
	/// 角度限制的特效
	/// </summary>
	public GameObject[] angelEffect;
	/// <summary>
	/// true:對象位置; false:起始位置
	/// </summary>
	public bool angelDir;
	/// <summary>
	/// 延遲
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
		if (parent != null) {
			transform.parent = parent;
			transform.localScale = Vector3.one;//防止UI實例化縮放比例不為1
		}
		// delayTime is read with the same index as delayEffect, so it needs at least as many
		// entries; a zero or negative delay shows the child at once.
		for (int i = 0; i < delayEffect.Length; ++i) {
			if (delayTime[i] > 0) {
				NGUITools.SetActive(delayEffect[i], false);
			} else {
				NGUITools.SetActive(delayEffect[i], true);
			}
		}
		//特效方向 對象不存在時自己看齊
		if (iEnd == null) {
			iEnd = parent;
		}
		if (angelEffect != null) {
			float angel = 0;
			Vector3 pos = iEnd == null ? start.position : iEnd.position;
			// When there is no separate target, the effect aims at the origin, kept at the start's
			// depth.
			if (iEnd == start || iEnd == null) {
				pos = new Vector3(0, 0, start.position.z);
			}
			if (angelDir) {
				if (pos.y < start.position.y) {
					angel = 180;
				}
			} else {
				Vector3 offset = pos - start.position;
				// Vector3.Angle returns an unsigned value from 0 to 180, so the sign comes from x:
				// an offset of (1,1,0) gives 45, which becomes -45, a clockwise turn.
				angel = Vector3.Angle(offset, Vector3.up);
				if (offset.x > 0) {
					angel = -angel;
				}
			}
			int i;
			for (i = 0; i < angelEffect.Length; ++i) {
				angelEffect[i].transform.localEulerAngles = new Vector3(0, 0, angel);
			}
		}
	}

	protected override void Update() {
		base.Update();
		for (int i = 0; i < delayEffect.Length; ++i) {
			if (iTime > delayTime[i]) {
				NGUITools.SetActive(delayEffect[i], true);
			}
		}
	}
	/// <summary>
	/// 特效走動起點刷新位置
	/// </summary>
	/// <param name="p_id"></param>
	public override void SetStartPlayer(int p_id) {
		if (enEffect != null) {
			for (int i = 0; i < enEffect.Length; ++i) {
				// Each pass overwrites the position, so the children end up on the highest-index
				// creature other than p_id.
				for (int j = 0; j < EffectManager.transCreatures.Length; ++j) {
					if (p_id != j) {
						enEffect[i].transform.position = EffectManager.transCreatures[j].position;
					}
				}
			}
		}
		if (meEffect != null) {
			for (int i = 0; i < meEffect.Length; ++i) {
				meEffect[i].transform.position = EffectManager.transCreatures[p_id].position;
			}
		}
		if (neEffect != null) {
			for (int i = 0; i < neEffect.Length; ++i) {
				neEffect[i].transform.position = EffectManager.showLayer[0].position;
			}
		}
	}
}
