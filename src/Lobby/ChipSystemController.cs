/// <summary>
/// 芯片系统界面：已装备的芯片及其说明弹窗
/// </summary>
public class ChipSystemController : LobbyMenuBase
{
    private ChipInfoTipsController _chipInfoTipsController;

    /// <summary>
    /// 芯片说明弹窗
    /// </summary>
    public ChipInfoTipsController ChipInfoTipsController
    {
        get { return _chipInfoTipsController; }
    }

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _chipInfoTipsController = transform.Find("ChipInfoTips").GetComponent<ChipInfoTipsController>();
        _chipInfoTipsController.gameObject.SetActive(false);
    }
}
