/*
 * Reads a flag-capture progress push: a byte count of sides, then for each side its team, capture
 * state, expected capture time and milliseconds already held. The list is handed to the battle
 * stats panel to draw each side's capture progress.
 */
using System.Collections.Generic;

/// <summary>
/// 推送（夺旗）：各方的占旗进度
/// </summary>
public class ScOccupyFlagInfo : NetMessageCommand
{
    private List<OccupyInfo> _occupyInfoList;

    /// <summary>
    /// byte 方数，每方 byte 队伍、byte 占旗状态、long 预计占领成功的时间（毫秒）、int 已经占领的毫秒数
    /// </summary>
    public override void ReadData()
    {
        // Each read starts a new empty list, so a count of zero hands an empty list to the panel.
        _occupyInfoList = new List<OccupyInfo>();
        byte size = ReadByte();
        for (int i = 0; i < size; i++)
        {
            OccupyInfo occupyInfo = new OccupyInfo();
            occupyInfo.TeamID = ReadByte();
            occupyInfo.State = (OccupyState)ReadByte();
            occupyInfo.OccupySucessTime = ReadLong().MillisecondsToDateTime();
            occupyInfo.OccupyProgress = ReadInt();
            _occupyInfoList.Add(occupyInfo);
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.BattleStatsUIController.StatsUIController.SetDuoQiProgress(_occupyInfoList);
        return true;
    }
}
