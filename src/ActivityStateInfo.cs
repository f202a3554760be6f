using System.Collections.Generic;

/// <summary>
/// Per-activity state synced from the server; ActivityTempleteID is the merge key used in
/// PlayerActivityInfo.
/// </summary>
public class ActivityStateInfo 
{
    /// <summary>
    /// Activity模板ID
    /// </summary>
    public int ActivityTempleteID { get; set; }

    /// <summary>
    ///活动组(豆店,双倍，vip赠送)
    /// </summary>
    public AvtivityGroupType ActivityGroup { get; set; }

    /// <summary>
    /// 存储状态(0无效，1有效或者条件已达到，2未达到，3完成还能在排行榜上显示，5没有）
    /// </summary>
    public ActivityState State { get; set; }

    /// <summary>
    /// 活动的内容
    /// </summary>
    public string ActivityContent { get; set; }

    /// <summary>
    /// 活动开启的模式
    /// </summary>
    public MatchMode ActivityMathchMode { get; set; }

    /// <summary>
    /// 活动具体的时间Templete的ID(为null代表是开启模式的活动)
    /// </summary>
    public int ActivityTimeTemplateID { get; set; }

    /// <summary>
    /// 公告模板中对应的ID(可能为null,null则不挂在公告上面)
    /// </summary>
    public int ActivityNoticeTemplateID { get; set; }

    /// <summary>
    /// 活动已经完成任务数
    /// </summary>
    public Dictionary<int, int> ActivityTaskDic { get; set; }
}
