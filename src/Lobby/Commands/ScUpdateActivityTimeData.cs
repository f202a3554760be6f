/*
 * Decodes four template lists in a fixed order and forwards them in one call to
 * PlayerActivityInfo: notices, time windows, activity display entries, then activities. Each list
 * is prefixed by its own int count, and the one size variable is reused for all four. A wrong
 * field count in any earlier list would shift every read after it.
 */
using System.Collections.Generic;
using Net.Model;

/// <summary>
/// 推送：活动相关模板的更新（公告、时间、活动展示、活动），每种一个列表
/// </summary>
public class ScUpdateActivityTimeData : NetMessageCommand
{
    private List<t_activity_notice_templete> _activityNoticeList;
    private List<t_time_templete> _timeList;
    private List<t_activity_new_templete> _activityNewList;
    private List<t_activity_templete> _activityList;

    public override void ReadData()
    {
        // Only the id of each notice template is sent, and its other fields keep their defaults.
        int size = ReadInt();
        _activityNoticeList = new List<t_activity_notice_templete>();
        for (int i = 0; i < size; i++)
        {
            t_activity_notice_templete notice = new t_activity_notice_templete();
            notice.id = ReadInt();
            _activityNoticeList.Add(notice);
        }

        // The count is read again here, after all notice entries have been consumed.
        size = ReadInt();
        _timeList = new List<t_time_templete>();
        for (int i = 0; i < size; i++)
        {
            t_time_templete time = new t_time_templete();
            time.id = ReadInt();
            time.note = ReadString();
            // Each hour and minute arrives as one byte and is cast to sbyte. A byte above 127
            // would come out negative, for example 200 becomes -56.
            time.from_hour = (sbyte)ReadByte();
            time.from_minuter = (sbyte)ReadByte();
            time.to_hour = (sbyte)ReadByte();
            time.to_minuter = (sbyte)ReadByte();
            _timeList.Add(time);
        }

        // Each display entry reads six ints and then five strings, in exactly this order.
        size = ReadInt();
        _activityNewList = new List<t_activity_new_templete>();
        for (int i = 0; i < size; i++)
        {
            t_activity_new_templete activityNew = new t_activity_new_templete();
            activityNew.id = ReadInt();
            activityNew.is_show = ReadInt();
            activityNew.order_0 = ReadInt();
            activityNew.order_1 = ReadInt();
            activityNew.show_type = ReadInt();
            activityNew.tips = ReadInt();
            activityNew.activity_title = ReadString();
            activityNew.activity_des = ReadString();
            activityNew.activity_time_des = ReadString();
            activityNew.activity_detail_0 = ReadString();
            activityNew.activity_detail_1 = ReadString();
            _activityNewList.Add(activityNew);
        }

        // Activity entries read four ints, then the parameter, prop reward and item reward
        // strings.
        size = ReadInt();
        _activityList = new List<t_activity_templete>();
        for (int i = 0; i < size; i++)
        {
            t_activity_templete activity = new t_activity_templete();
            activity.id = ReadInt();
            activity.activity_group = ReadInt();
            activity.activity_index = ReadInt();
            activity.activity_time = ReadInt();
            activity.activity_paras = ReadString();
            activity.prop_reward = ReadString();
            activity.item_reward = ReadString();
            _activityList.Add(activity);
        }
    }

    public override bool Execut()
    {
        // All four lists are passed together, so the receiver updates every kind of template at
        // once.
        GameSystem.Instance.PlayerInfo.PlayerActivityInfo.OnUpdateActivityTimeData(_activityNoticeList, _timeList, _activityNewList, _activityList);
        return true;
    }
}
