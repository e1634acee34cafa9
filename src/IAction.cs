using UnityEngine;

/// <summary>
/// 动作接口，抽象出一个动作的执行方法
/// 方便实现更多动作效果
/// 实现（回调，延时，表现）
/// </summary>
public interface IAction
{
    /// <summary>
    /// Calls through IAction use this interface's defaults (step 0, time 0.001f), not defaults
    /// declared on an implementing class.
    /// </summary>
    int GetAction();

    /// <summary>
    /// 执行动作
    /// </summary>
    float DoAction(MatchUIMain match_ui,int step = 0);

    /// <summary>
    /// 添加动作
    /// </summary>
    void AddAction( IAction        act );
    int GetStepCount();


    /// <summary>
    /// 设置动作时间
    /// </summary>
    void SetTime(float t = 0.001f);

    /// <summary>
    /// 实例化匹配动作
    /// 因为action是数据层的东西，不管表现
    /// </summary>
    void InstanceAction();
}
