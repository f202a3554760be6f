/*
 * Reads a buff gained by a player, with who gave it, its template and its end time. It passes them
 * to the battle controller.
 */
using System;

/// <summary>
/// 推送：玩家得到一个 buff
/// </summary>
public class ScUserGetBuff : NetMessageCommand
{
    public long UserID;
    /// <summary>
    /// 给出 buff 的玩家
    /// </summary>
    public long BuffSourceUID;
    public int BuffTemplateID;
    public DateTime BuffEndTime;

    /// <summary>
    /// 结束时间以毫秒传输
    /// </summary>
    public override void ReadData()
    {
        UserID = ReadLong();
        BuffSourceUID = ReadLong();
        BuffTemplateID = ReadInt();
        // The millisecond value is turned into a DateTime by the same extension used for other
        // timed pushes.
        BuffEndTime = ReadLong().MillisecondsToDateTime();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUserGetBuff(UserID, BuffSourceUID, BuffTemplateID, BuffEndTime);
        return true;
    }
}
