using System;
using Net.Model;
using Net.Message;



/// <summary>
/// 查看房间的玩家的基本信息
/// </summary>
public class ViewTankInfo
{
    /// <summary>
    /// 被查看的人
    /// </summary>
    public long ViewedUserID;
    /// <summary>
    /// 查看的时间
    /// </summary>
    public DateTime LastViewTime;
}
