/*
 * Decodes a full list of achievements and hands the whole message to PlayerTaskInfo. ReadData
 * fills the public properties first, then Execut passes the command object on, and the receiver
 * reads the properties from it.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：全部成就
/// </summary>
public class ScAchievementInfo : ScAchievementCommand
{
    public bool IsSucess { get; private set; }

    public List<AchievementInfo> AchiecementInfoList { get; private set; }

    public override void ReadData()
    {
        IsSucess = ReadBool();
        int size = ReadInt();
        // The list is created anew on each read, so a count of zero yields an empty list rather
        // than null.
        AchiecementInfoList = new List<AchievementInfo>();
        for (int i = 0; i < size; i++)
        {
            AchiecementInfoList.Add(ReadAchievementInfo());
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveAchievementInfo(this);
        return true;
    }
}
