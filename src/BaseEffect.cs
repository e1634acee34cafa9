using UnityEngine;

/// <summary>
/// 特效基礎類
/// </summary> 
public abstract class BaseEffect : MonoBehaviour {
	/// <summary>
	/// 設置一些參數
	/// </summary>
	/// <param name="start">起始位置</param>
	/// <param name="parent">父節點</param>
	/// <param name="end">目標位置</param>
	public abstract void Init(Transform start, Transform parent = null, Transform end = null);
	/// <summary>
	/// 設置要激活的下一個物體
	/// </summary>
	/// <param name="next">下一個激活的物體</param>
	/// <param name="end">目標位置</param>
	public abstract void SetNext(GameObject next, Transform end);
	/// <summary>
	/// 重置
	/// </summary>
	public abstract void Reset();
	/// <summary>
	/// 停止
	/// </summary>
	public abstract void Stop();
	/// <summary>
	/// 销毁自己
	/// </summary>
	public abstract void Destroy();
	/// <summary>
	/// 取得特效持續時間
	/// </summary>
	public abstract float GetDuration();
	/// <summary>
	/// 技能準備和施放特效發動對象位置刷新
	/// </summary>
	/// <param name="p_id"></param>
	public virtual void SetStartPlayer(int p_id) {}
	/// <summary>
	/// 送位置給特效結束掛靠物體用來特效結束發射物件
	/// </summary>
	public virtual void EndToStop() {}
}
