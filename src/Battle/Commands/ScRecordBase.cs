/*
 * Gives record-carrying messages one shared reader for a list of per-player result rows.
 * Subclasses call it from their own reading at the point where the rows sit in the stream.
 */
using System.Collections.Generic;

/// <summary>
/// 带战绩列表的消息的基类：读取一组战绩行
/// </summary>
public abstract class ScRecordBase : NetMessageCommand
{
    /// <summary>
    /// 行数为 byte；每行：UID、队伍、名字、等级、平台名、总伤害、承受伤害、击杀、死亡
    /// </summary>
    protected List<RecordItemInfo> ReadRecordItemInfoList()
    {
        List<RecordItemInfo> recordItemInfoList = new List<RecordItemInfo>();
        // A byte count caps the list at 255 rows; zero returns an empty list.
        byte count = ReadByte();
        for (int i = 0; i < count; i++)
        {
            RecordItemInfo recordItemInfo = new RecordItemInfo();
            // Fields are read in stream order, so reordering or skipping any of these lines shifts
            // every later value in the row and in the message.
            recordItemInfo.UID = ReadLong();
            recordItemInfo.PlayerDuiWu = ReadByte();
            recordItemInfo.PlayerName = ReadString();
            recordItemInfo.PlayerLevel = ReadInt();
            recordItemInfo.PlatformName = ReadString();
            recordItemInfo.TotalHurt = ReadInt();
            recordItemInfo.TotalInfilctHarm = ReadInt();
            recordItemInfo.KillNum = ReadInt();
            recordItemInfo.DeathNum = ReadInt();
            recordItemInfoList.Add(recordItemInfo);
        }
        return recordItemInfoList;
    }
}
