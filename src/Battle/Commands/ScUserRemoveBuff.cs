/*
 * Reads the buffs removed from one player as a byte count of int IDs. It passes them to the battle
 * controller.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：玩家身上的 buff 被移除
/// </summary>
public class ScUserRemoveBuff : NetMessageCommand
{
    public long UserID;
    public List<int> BuffIDList;

    public override void ReadData()
    {
        UserID = ReadLong();
        BuffIDList = new List<int>();
        // Up to 255 IDs; zero still calls the handler with an empty list.
        byte count = ReadByte();
        for (int i = 0; i < count; i++)
        {
            BuffIDList.Add(ReadInt());
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUserRemoveBuff(UserID, BuffIDList);
        return true;
    }
}
