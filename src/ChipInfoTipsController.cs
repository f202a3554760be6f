/*
 * Shows a popup with one chip's name, level, current attribute value and per-level upgrade gain,
 * and sends its three buttons to other lobby screens. Refrush is the entry point: it rebinds the
 * UI through init, stores the chip and fills the labels from values computed by the player's chip
 * info. The upgrade and replace handlers then hand that stored chip to the upgrade screen or the
 * chip store. Each button handler ends by deactivating the popup object reached through
 * chipSystemController.
 */
using UnityEngine;

public class ChipInfoTipsController : MonoBehaviour
{
    //升级按钮
    UIButton _BtnUpgrade;
    //更换按钮
    UIButton _BtnReplace;
    //返回按钮
    UIButton _BtnBack;
    //标题
    UILabel _LabelTitle;
    //芯片级数
    UILabel _LblChipLevel;    
    //芯片属性描述
    UILabel _LblAttribute;
    //升级效果
    UILabel _LblUpgradeEffect;
    //芯片数据
    public chipStoreModel _chipdata = null;
    //芯片数据
    private PlayerChipInfo chipInfo;

	// Use this for initialization
	void Start () {
        init();
	}

    /// <summary>
    /// Finds child widgets by fixed paths, so a renamed or missing child fails here.
    /// EventDelegate.Set replaces the click list, so calling init again from Refrush does not stack
    /// handlers.
    /// </summary>
    public void init()
    {
        _BtnUpgrade = transform.Find("Buttons/BtnUpgrade").GetComponent<UIButton>();
        _BtnReplace = transform.Find("Buttons/BtnReplace").GetComponent<UIButton>();
        _BtnBack = transform.Find("Buttons/BtnBack").GetComponent<UIButton>();
        _LabelTitle = transform.Find("LabelTitle").GetComponent<UILabel>();
        _LblChipLevel = transform.Find("LabelInfo/LblChipLevel").GetComponent<UILabel>();
        _LblAttribute = transform.Find("LabelInfo/LblAttribute").GetComponent<UILabel>();
        _LblUpgradeEffect = transform.Find("LabelInfo/LblUpgradeEffect").GetComponent<UILabel>();
        EventDelegate.Set(_BtnUpgrade.onClick, BtnUpgrade_Click);
        EventDelegate.Set(_BtnReplace.onClick, BtnReplace_Click);
        EventDelegate.Set(_BtnBack.onClick, BtnBack_Click);
        _BtnUpgrade.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _BtnReplace.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _BtnBack.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        chipInfo = GameSystem.Instance.PlayerInfo.PlayerchipInfo;
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void Refrush(chipStoreModel chipdata)
    {
        // Rebinding first lets Refrush work even if it runs before Start.
        init();

        // A null chip leaves the labels and the stored chip from the previous call unchanged.
        if (chipdata != null)
        {
            _chipdata = chipdata;
            _LabelTitle.text = chipdata.Name.Translate();
            _LblChipLevel.text = "Lv "+chipdata.Level;            
            _LblAttribute.text = string.Format(chipdata.Dis.Translate(), chipInfo.GetValuebyValueType(chipdata.Chip_type, chipdata.Level));
            // Value_type must be an integer string or int.Parse throws. The per-level gain is
            // formatted into the translated Dis_add text.
            _LblUpgradeEffect.text = string.Format(chipdata.Dis_add.Translate(), chipInfo.GetEveryLevelAddValue(int.Parse(chipdata.Value_type), chipInfo.IncreaseValueBylastLevel(chipdata.Level, chipdata.Chip_type)));
        }
        
    }

    /// <summary>
    /// 升级按钮点击方法
    /// </summary>
    public void BtnUpgrade_Click()
    {
        // MainChip is set before navigating so the upgrade screen works on this chip.
        GameSystem.Instance.PlayerInfo.PlayerchipInfo.MainChip = _chipdata;
        this.chipInfo.UpdateAddMaterialState();

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipUpgradeController.NavigateTo();
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipUpgradeController.CleanChipFrame();
        GameSystem.Instance.UIController.LobbyController.MainMenuController.chipSystemController.ChipInfoTipsController.gameObject.SetActive(false);

        return;
    }

    /// <summary>
    /// 更换按钮点击方法
    /// </summary>
    public void BtnReplace_Click()
    {
        // The mode and target chip are set before NavigateTo so the store opens in replace mode
        // for this chip.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipStoreControler._operationType = OperationType.Replace;
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipStoreControler._replacedChipModel = _chipdata;
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipStoreControler.NavigateTo();
        GameSystem.Instance.UIController.LobbyController.MainMenuController.chipSystemController.ChipInfoTipsController.gameObject.SetActive(false);

        return;
    }

    /// <summary>
    /// 返回按钮点击方法
    /// </summary>
    public void BtnBack_Click()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.chipSystemController.ChipInfoTipsController.gameObject.SetActive(false);
        return;
    }
}
