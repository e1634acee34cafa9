using UnityEngine;

/// <summary>
/// 技能飛行
/// </summary>
public class ASEffect : Effect {
	/// <summary>
	/// 特效大小會因距離被影響的特效
	/// </summary>
	public ParticleSystem[] sizeEff;
	/// <summary>
	/// 特效開口方向
	/// </summary>
	public GameObject[] angelEff;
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
		if (angelEff != null && iEnd != null) {
			float angel = 0;
			// When true, the angle is 0 or 180. When false, an offset of (0,-1) gives 180.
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
			for (int i = 0; i < angelEff.Length; ++i) {
				angelEff[i].transform.localEulerAngles = new Vector3(0, 0, angel);
			}
		}
		//特效大小
		if (sizeEff != null) {
			// This uses iEnd, so sizeEff needs a non-null end or parent. Twice standardDist doubles
			// startSize, and calling Init again compounds the scale.
			float dist = Vector3.Distance(iEnd.position, start.position);
			float scale = dist / EffectManager.standardDist;//和標準移動誤差秒數標準誤差距
			for (int i = 0; i < sizeEff.Length; ++i) {
				sizeEff[i].startSize = sizeEff[i].startSize * scale;
			}
		}
	}
}
