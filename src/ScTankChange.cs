using System.Collections.Generic;

/// <summary>
/// 坦克信息发生改变，此命令的发送是游戏内服务器端自行判断，不需要客户端提出申请
/// 比如 更新坦克部件，更换坦克内核等，或者坦克 更换 内核 ，重置 部件的坦克信息，坦克 所带有的内置技能的改变
/// 判断时间有服务器触发，如 装备更换，坦克部件状态更换等，而不是时间的驱动，玩家离线 重新触发 时间事件，比如
/// 自身修理 坦克等。
/// </summary>
public class ScTankChange : NetMessageCommand
{
    /// <summary>
    /// 坦克更新结果
    /// </summary>
    public int IsSuccess;

    /// <summary>
    /// 坦克ID
    /// </summary>
    public int TankID;

    /// <summary>
    /// 坦克 部件列表
    /// </summary>
    public List<TankPartModel> partList;

    /// <summary>
    /// Reads fields in wire order; the ID and part list are present only when the result is 1, so
    /// on failure TankID stays 0 and partList stays null.
    /// </summary>
    public override void ReadData()
    {
        base.ReadData();
        IsSuccess = ReadInt();
        if (IsSuccess == 1)
        {
            //成功
            TankID = ReadInt();
            int size = ReadInt();
            partList = new List<TankPartModel>();
            for (int i = 0; i < size; i++)
            {
                TankPartModel model = new TankPartModel();
                model.ID = ReadInt();
                // Template lookup can yield null when no template has this ID; the ID is still
                // kept on the model.
                model.PartTemplate = GameSystem.Instance.ResourseManager.BaseData.t_tank_part_details_templete_List.Find(p => p.id == model.ID);
                model.PartState = (TankPartStateType)ReadByte();
                // End time arrives as seconds, unlike battle end time which is in milliseconds.
                model.EndTime = ReadLong().SecondsToDateTime();
                partList.Add(model);
            }
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.OnReceiveTankChange(this);
        return true;
    }
}
