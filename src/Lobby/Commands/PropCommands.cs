/*
 * Reads server messages about the player's props and passes the results to PlayerPropInfo.
 * ScPropCommand reads a counted prop list and builds each prop through PropBase.CreateProp,
 * dropping any it returns as null. ScPropResultCommand reads a success flag first and the list
 * only on success, and each reply subclass forwards both to its own PlayerPropInfo handler.
 * ScPropList is the push that also carries the in-battle prop limit.
 */
using System.Collections.Generic;

/// <summary>
/// 道具消息的基类：读玩家的道具列表（int 个数，每个 int 道具ID、int 数量、bool 是否装备、byte 道具栏）
/// </summary>
public abstract class ScPropCommand : NetMessageCommand
{
    protected List<IProp> ReadPropList()
    {
        // The count is read first and drives the loop. A count of 0 gives an empty list, not null.
        int size = ReadInt();
        List<IProp> propList = new List<IProp>();
        for (int i = 0; i < size; i++)
        {
            // Fields are read in wire order: id, count, equipped flag, then slot byte. Reordering
            // these reads would misalign every later prop.
            int propID = ReadInt();
            int propCount = ReadInt();
            bool isEquipped = ReadBool();
            int equipIndex = ReadByte();
            PropBase prop = PropBase.CreateProp(propID, propCount, isEquipped, equipIndex);
            // Null props are skipped, so the returned list can be shorter than the count that was
            // read.
            if (prop != null)
            {
                propList.Add(prop);
            }
        }
        return propList;
    }
}

/// <summary>
/// 道具操作的应答：成功标志，成功时带操作后的道具列表
/// </summary>
public abstract class ScPropResultCommand : ScPropCommand
{
    protected bool IsSuccess { get; private set; }

    protected List<IProp> PropList { get; private set; }

    public override void ReadData()
    {
        IsSuccess = ReadBool();
        // On failure nothing more is read and PropList is null, so handlers need to check
        // IsSuccess before using it.
        PropList = IsSuccess ? ReadPropList() : null;
    }
}

/// <summary>
/// 推送：玩家的道具（增益道具带进战斗的上限，道具列表）
/// </summary>
public class ScPropList : ScPropCommand
{
    private int _propUpperLimitInBattle;
    private List<IProp> _propList;

    public override void ReadData()
    {
        // In this message the limit comes before the list.
        _propUpperLimitInBattle = ReadInt();
        _propList = ReadPropList();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnSyncPropList(_propUpperLimitInBattle, _propList);
        return true;
    }
}

/// <summary>
/// 装备道具（1602）的应答
/// </summary>
public class ScPropEquipment : ScPropResultCommand
{
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnReceivePropEquipment(IsSuccess, PropList);
        return true;
    }
}

/// <summary>
/// 购买道具（1604）的应答
/// </summary>
public class ScDaoJvBuy : ScPropResultCommand
{
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnReceiveBuyProp(IsSuccess, PropList);
        return true;
    }
}

/// <summary>
/// 出售道具（1606）的应答
/// </summary>
public class ScDaoJvSale : ScPropResultCommand
{
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnReceiveSaleProp(IsSuccess, PropList);
        return true;
    }
}

/// <summary>
/// 卸下道具（1613）的应答
/// </summary>
public class ScPropUnLoad : ScPropResultCommand
{
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnReceivePropUnLoad(IsSuccess, PropList);
        return true;
    }
}

/// <summary>
/// 开道具箱（1614）的应答
/// </summary>
public class ScOpenProp : ScPropResultCommand
{
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnReceiveOpenProp(IsSuccess, PropList);
        return true;
    }
}
