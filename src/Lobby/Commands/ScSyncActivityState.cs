/*
 * Decodes the current state of each activity and hands the list to PlayerActivityInfo. Each entry
 * is a fixed run of fields, then a count-prefixed set of task key and value pairs. These pairs are
 * read into a dictionary built fresh for that activity.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：活动状态同步
/// </summary>
public class ScSyncActivityState : NetMessageCommand
{
    private List<ActivityStateInfo> _activityStateList;

    /// <summary>
    /// 每个活动：int 模板ID，byte 活动组，byte 状态，string 内容，byte 模式，int 时间模板ID，int 公告模板ID，
    /// int 任务数，每个任务 int 键、int 完成数
    /// </summary>
    public override void ReadData()
    {
        // A count of zero yields an empty list, which is still passed on.
        int size = ReadInt();
        _activityStateList = new List<ActivityStateInfo>();
        for (int i = 0; i < size; i++)
        {
            ActivityStateInfo stateInfo = new ActivityStateInfo();
            stateInfo.ActivityTempleteID = ReadInt();
            stateInfo.ActivityGroup = (AvtivityGroupType)ReadByte();
            stateInfo.State = (ActivityState)ReadByte();
            stateInfo.ActivityContent = ReadString();
            stateInfo.ActivityMathchMode = (MatchMode)ReadByte();
            stateInfo.ActivityTimeTemplateID = ReadInt();
            stateInfo.ActivityNoticeTemplateID = ReadInt();
            int taskSize = ReadInt();
            // Each activity gets its own dictionary, so task counts from one activity never carry
            // over to the next.
            stateInfo.ActivityTaskDic = new Dictionary<int, int>();
            for (int j = 0; j < taskSize; j++)
            {
                int key = ReadInt();
                // The key is read before the value because argument order matters. With a
                // duplicate key, the later value overwrites the earlier one.
                stateInfo.ActivityTaskDic[key] = ReadInt();
            }
            _activityStateList.Add(stateInfo);
        }
    }

    public override bool Execut()
    {
        // The list is forwarded whole, and no activity is filtered out here.
        GameSystem.Instance.PlayerInfo.PlayerActivityInfo.OnSyncActivityState(_activityStateList);
        return true;
    }
}
