/// <summary>
/// 芯片消息的基类：读一块芯片（int 服务器ID，int 芯片ID，string 名字，int 等级，string 属性描述，
/// string 升级描述，int 属性类型，string 数值方式）
/// </summary>
public abstract class ScChipCommand : NetMessageCommand
{
    protected chipStoreModel ReadChip()
    {
        chipStoreModel chip = new chipStoreModel();
        chip.SeverID = ReadInt();
        chip.ChipId = ReadInt();
        chip.Name = ReadString();
        chip.Level = ReadInt();
        chip.Dis = ReadString();
        chip.Dis_add = ReadString();
        chip.Chip_type = ReadInt();
        chip.Value_type = ReadString();
        return chip;
    }
}
