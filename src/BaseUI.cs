/// <summary>
/// Implementers receive the guild-over and challenge-exited callbacks.
/// </summary>
public interface INetEngine {
    void GuildOverCallBack(GuildUI ui);
    void OnChanllengeExited();
}

public interface IUIClickReciever
{
	//OnClickItem 返回被点击到的item得id
    void OnClickItem(int id);
};

public interface IDataCardContain {
    /// <summary>
    /// get template id
    /// 要获取模板ID
    /// </summary>
    int GetCardTempId();
}
