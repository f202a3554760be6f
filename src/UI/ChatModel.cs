/// <summary>
/// 一条聊天消息
/// </summary>
public class ChatModel
{
    public ChatChannelType Channel { get; set; }

    /// <summary>
    /// 说话的人
    /// </summary>
    public ChatActor Sender { get; set; }

    /// <summary>
    /// 私聊的对象
    /// </summary>
    public ChatActor Receiver { get; set; }

    public string Content { get; set; }

    /// <summary>
    /// 招募消息的房间号
    /// </summary>
    public int RoomID { get; set; }

    /// <summary>
    /// 招募消息的奖励特效是否还未播放过
    /// </summary>
    public bool IsEnableShowEffect { get; set; }
}

/// <summary>
/// 聊天中的一个玩家
/// </summary>
public class ChatActor
{
    public long UID { get; set; }
    public string Name { get; set; }
    public int VipLevel { get; set; }
    public bool HaveLegion { get; set; }
    public string LegionName { get; set; }

    /// <summary>
    /// 消息带的链接
    /// </summary>
    public ChatHyperlinkType hyperLinkType { get; set; }
}

/// <summary>
/// 聊天行操作菜单的选项，按菜单中的顺序
/// </summary>
public enum ChatOptionType
{
    PersonalInfo,
    Recruitment,
    PrivateChat,
    Shield
}
