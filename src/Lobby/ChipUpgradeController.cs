/// <summary>
/// 芯片升级界面：升级 PlayerChipInfo.MainChip，材料芯片放在升级框中
/// </summary>
public class ChipUpgradeController : LobbyMenuBase
{
    /// <summary>
    /// 清空升级框中的材料芯片
    /// </summary>
    public void CleanChipFrame()
    {
        GameSystem.Instance.PlayerInfo.PlayerchipInfo.AddMaterialList.Clear();
    }
}
