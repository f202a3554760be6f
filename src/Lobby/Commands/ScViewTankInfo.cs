/*
 * Decodes another player's tank details when the result is 1 and passes them to PlayerInfo.
 * Otherwise it only logs the result. After the fixed stats, ReadData fills skills, props, tech,
 * owned tanks, chip slots and parts. Each comes from a count-prefixed run, added into collections
 * the TankInfo already holds.
 */
using System.Collections.Generic;

/// <summary>
/// 查看玩家坦克（3307）的应答：结果为 1 时带该玩家当前坦克的信息
/// </summary>
public class ScViewTankInfo : NetMessageCommand
{
    private int _result;
    private TankInfo _tankInfo;

    public override void ReadData()
    {
        _result = ReadInt();
        if (_result != 1)
        {
            // An early return leaves _tankInfo null, and Execut checks _result before it uses it.
            return;
        }

        // The Add calls and the HaveChipInfo indexing below work only if TankInfo creates these
        // collections and slots itself.
        _tankInfo = new TankInfo();
        _tankInfo.UID = ReadLong();
        _tankInfo.PlayerLevel = ReadInt();
        _tankInfo.PlayerNickName = ReadString();
        _tankInfo.VIPLevel = ReadInt();
        _tankInfo.TankID = ReadInt();
        _tankInfo.TankPartLevel = ReadInt();
        _tankInfo.TankAttack = ReadInt();
        _tankInfo.TankHp = ReadInt();
        _tankInfo.TankBJ = ReadInt();
        _tankInfo.TankAttackDistance = ReadInt();
        _tankInfo.TankMoveSpeed = ReadInt();
        _tankInfo.TankAttackRpm = ReadInt();
        _tankInfo.TankFighting = ReadInt();
        _tankInfo.MaxJunXianID = ReadInt();
        _tankInfo.Armor = ReadInt();

        int size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            // Each skill carries only its ID.
            _tankInfo.TankSkillList.Add(new ViewSkillInfo() { SkillID = ReadInt() });
        }

        size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            TankPropInfo propInfo = new TankPropInfo();
            propInfo.PropID = ReadInt();
            propInfo.PropNum = ReadInt();
            propInfo.PropIndex = ReadInt();
            // Each prop is read as ID, count, then index.
            _tankInfo.TankPropList.Add(propInfo);
        }

        // 科技：每类科技 byte 类型，int 个数，每个 int 科技ID、byte 装备状态
        size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            TechDataItem techDataItem = new TechDataItem();
            techDataItem.TechItemType = (TechItemType)ReadByte();
            // Each tech type gets its own new list, filled from its own inner count.
            techDataItem.TechItemEquipInfoList = new List<TechItemEquipInfo>();
            int techSize = ReadInt();
            for (int j = 0; j < techSize; j++)
            {
                TechItemEquipInfo equipInfo = new TechItemEquipInfo();
                equipInfo.TechID = ReadInt();
                equipInfo.TechEquipState = (TechEquipState)ReadByte();
                techDataItem.TechItemEquipInfoList.Add(equipInfo);
            }
            _tankInfo.TankDataItem.Add(techDataItem);
        }

        size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            TankIDInfo tankIDInfo = new TankIDInfo();
            tankIDInfo.ID = ReadInt();
            tankIDInfo.IsMaxLevel = ReadBool();
            // Each owned tank pairs an ID with a bool that marks max level.
            _tankInfo.HaveTankId.Add(tankIDInfo);
        }

        // 芯片：装了芯片的槽，byte 槽位（0-7），int 芯片ID
        size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            int chipTrenchIndex = ReadByte();
            // The slot byte is used directly as the index, so only the slots sent are updated and
            // the others keep their prior ChipId.
            _tankInfo.HaveChipInfo[chipTrenchIndex].ChipId = ReadInt();
        }

        size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            // Parts are plain int IDs.
            _tankInfo.TankPartsList.Add(ReadInt());
        }
    }

    public override bool Execut()
    {
        if (_result == 1)
        {
            GameSystem.Instance.PlayerInfo.OnReceiveViewTankInfo(_tankInfo);
        }
        else
        {
            // On failure nothing is handed to PlayerInfo, and the result code is only written to
            // the log.
            Logger.LogWarning("View tank info failed, result: " + _result);
        }
        return true;
    }
}
