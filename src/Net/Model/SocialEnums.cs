/// <summary>
/// 聊天频道
/// </summary>
public enum ChatChannelType
{
    None,
    World,
    Legion,
    Team,
    Private,
    Recruitment
}

/// <summary>
/// 聊天内容带的链接
/// </summary>
public enum ChatHyperlinkType
{
    None,
    /// <summary>
    /// 查看坦克信息
    /// </summary>
    TankShowInfo
}

/// <summary>
/// 军团职位，数值越大职位越高
/// </summary>
public enum LegionJobType
{
    None,
    Member,
    Director
}

/// <summary>
/// 设备的操作系统
/// </summary>
public enum DeviceOSType
{
    None,
    Android,
    IOS
}
