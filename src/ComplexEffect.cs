/*
 * Splits child effects into four sets, each sent to its own display layer. Init and SetStartPlayer
 * are passed on to every child, so one call drives all four sets.
 */
using UnityEngine;

/// <summary>
/// 複合特效 特效中有正向連續如果與其他特效反向會有問題 手機上不顯示特效的方式
/// </summary>
public class ComplexEffect : Effect {
	/// <summary>
	/// 顯示時允許播放的特效
	/// </summary>
	public BaseEffect[] showEff;
	/// <summary>
	/// 戰鬥時允許播放的特效
	/// </summary>
	public BaseEffect[] battleEff;
	/// <summary>
	/// 可能會造成效能不好的手機運作
	/// </summary>
	public BaseEffect[] halfEff;
	/// <summary>
	/// 可能會造成效能不好的手機運作
	/// </summary>
	public BaseEffect[] lowEff;
	
	/// <summary>
	/// This does not call base.Init. All four arrays must be assigned, and showLayer must hold at
	/// least four entries, indexes 0 to 3.
	/// </summary>
	public override void Init(Transform start, Transform parent = null, Transform end = null) {
		foreach (BaseEffect be in showEff) {
			be.Init(start, EffectManager.showLayer[0], end);
		}
		foreach (BaseEffect be in battleEff) {
			be.Init(start, EffectManager.showLayer[1], end);
		}
		foreach (BaseEffect be in halfEff) {
			be.Init(start, EffectManager.showLayer[2], end);
		}
		foreach (BaseEffect be in lowEff) {
			be.Init(start, EffectManager.showLayer[3], end);
		}
	}
	public override void SetStartPlayer(int p_id) {
		foreach (BaseEffect be in showEff) {
			be.SetStartPlayer(p_id);
		}
		foreach (BaseEffect be in battleEff) {
			be.SetStartPlayer(p_id);
		}
		foreach (BaseEffect be in halfEff) {
			be.SetStartPlayer(p_id);
		}
		foreach (BaseEffect be in lowEff) {
			be.SetStartPlayer(p_id);
		}
	}
}
