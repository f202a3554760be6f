/// <summary>
/// 好友、申请、屏蔽列表和搜索结果中的一个玩家
/// </summary>
public class PlayerModel
{
    public long UID { get; set; }
    public string PlayerName { get; set; }
    public int PlayerLevel { get; set; }

    /// <summary>
    /// 在线状态（OnlineState 的值）
    /// </summary>
    public int PlayerOnlineState { get; set; }

    public string PlayerLegionName { get; set; }

    /// <summary>
    /// 当前使用的坦克（t_player_tank_templete 的 id）
    /// </summary>
    public int PlayerCurrentUseTank { get; set; }
}

/// <summary>
/// 玩家的在线状态
/// </summary>
public enum OnlineState
{
    None,
    Offline,
    OnLine,
    Battle
}
