/*
 * Records analytics events and mission failures by writing them to the game log through
 * Logger.Log, so nothing appears while logging is disabled. TalkingDataInteraction holds one event
 * helper and one mission helper, each created once and exposed read-only. The enums supply the
 * event ids, the parameter names and values, and the failure causes passed to these helpers.
 */
using System.Text;

/// <summary>
/// 统计事件
/// </summary>
public enum TalkingDataEvent
{
    ReliveInBattle,
    DaliyTask_One,
    DaliyTask_Two,
    AchievementTask_One,
    AchievementTask_Two
}

/// <summary>
/// 统计事件的参数名和取值
/// </summary>
public enum TalkDataEventOperation
{
    Relive_Type,
    Relive_Free,
    Relive_CostDiamonds,
    Num,
    DaliyTaskID,
    IsSucceed
}

/// <summary>
/// 关卡失败的原因
/// </summary>
public enum TalkDataMissionFailedCause
{
    GoBackToLobby
}

/// <summary>
/// 与统计服务通讯的类；统计服务不在这里，事件写到日志
/// </summary>
public class TalkingDataInteraction
{
    private readonly EventInteractionInfo _eventInteraction = new EventInteractionInfo();
    private readonly MissionInteractionInfo _missionInteraction = new MissionInteractionInfo();

    public EventInteractionInfo EventInteraction
    {
        get { return _eventInteraction; }
    }

    public MissionInteractionInfo MissionInteraction
    {
        get { return _missionInteraction; }
    }

    public class EventInteractionInfo
    {
        /// <summary>
        /// 发送一个事件，参数按 名字, 值, 名字, 值 ... 排列
        /// </summary>
        public void SendEvent(TalkingDataEvent eventID, params object[] keyValues)
        {
            var text = new StringBuilder("TalkingData event " + eventID);
            // Arguments are read two at a time as name and value. A trailing name with no value is
            // skipped, so (Num, 3, IsSucceed) writes only " Num=3".
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                text.Append(" " + keyValues[i] + "=" + keyValues[i + 1]);
            }
            Logger.Log(text.ToString());
        }
    }

    public class MissionInteractionInfo
    {
        public void MissionFailed(object missionID, TalkDataMissionFailedCause cause)
        {
            Logger.Log("TalkingData mission " + missionID + " failed: " + cause);
        }
    }
}
