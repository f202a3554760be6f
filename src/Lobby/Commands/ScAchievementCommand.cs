/// <summary>
/// 成就消息的基类：读一个成就（int 模板ID，int 进度，byte 状态）
/// </summary>
public abstract class ScAchievementCommand : NetMessageCommand
{
    /// <summary>
    /// Reads the three achievement fields in the order the sender writes them: template ID, current
    /// value, then state. Every subclass calls it at the point in its own message where an
    /// achievement follows.
    /// </summary>
    protected AchievementInfo ReadAchievementInfo()
    {
        AchievementInfo achievementInfo = new AchievementInfo();
        achievementInfo.AchievementTemplateID = ReadInt();
        achievementInfo.CurrentValue = ReadInt();
        // The state travels as a single byte and is cast directly to AchievementState, so any byte
        // value is accepted without a range check.
        achievementInfo.State = (AchievementState)ReadByte();
        return achievementInfo;
    }
}
