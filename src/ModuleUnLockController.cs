/// <summary>
/// Shows, hides or disables lobby menu entries according to whether the player has unlocked each
/// feature. InitUI has to run first: it looks up the menu objects as paths under this object's
/// parent and caches them. CheckModuleIsUnLockAndUpdateUI then runs every unlock check again and
/// applies the results, so it can be called again whenever the player's progress changes. Most
/// checks compare the player's joined-battle count with a named game parameter, while tech and mode
/// selection ask the player info objects. The match-mode button stays visible, but it is disabled
/// and shows a tip while mode selection is locked.
/// </summary>
public class ModuleUnLockController : UnityEngine.MonoBehaviour
{
    UnityEngine.Transform _transTankPart;
    UnityEngine.Transform _transTankSkill;
    UnityEngine.Transform _transTankChipSystem;
    UnityEngine.Transform _transTankTech;
    UnityEngine.Transform _transTankProp;

    UIButton _BtnMatchMode;
    UILabel _lblMatchModeTips;

    UnityEngine.Transform _transChipStore;

    public void InitUI()
    {
        // Paths are resolved from the parent transform, so this component must sit beside these
        // menu objects in the hierarchy.
        _transTankPart = this.transform.parent.Find("LeftMenu/Grid/BtnPartUpgrade");
        _transTankSkill = this.transform.parent.Find("LeftMenu/Grid/BtnSkillUpgrade");
        _transTankChipSystem = this.transform.parent.Find("LeftMenu/Grid/BtnChipSystem");
        _transTankTech = this.transform.parent.Find("kejiToolBar");
        _transTankProp = this.transform.parent.Find("PropContainerBTN");

        _BtnMatchMode = this.transform.parent.Find("bottemRightBar/MatchMenu/BtnSelectMode").GetComponent<UIButton>();
        // The tip label is searched for under the match-mode button, so that button must be found
        // first.
        _lblMatchModeTips = _BtnMatchMode.transform.Find("TipBG/Label").GetComponent<UILabel>();

        _transChipStore = this.transform.parent.Find("HuoDongMenu/GridUp/BtnChipBuy");
    }

    /// <summary>
    /// 战车升级是否已解锁
    /// </summary>
    public bool IsUnLockTankPart()
    {
        // The comparison is inclusive: with a threshold of 3, the feature unlocks once the third
        // battle has been joined.
        return GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.JoinBattleCount >=
               GameSystem.Instance.ResourseManager.GetGameParamIntValue("detail_open_battle_times");
    }

    /// <summary>
    /// 战车技能是否已解锁
    /// </summary>
    public bool IsUnLockTankSkill()
    {
        return GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.JoinBattleCount >=
               GameSystem.Instance.ResourseManager.GetGameParamIntValue("skill_open_battle_times");
    }

    /// <summary>
    /// 芯片系统是否已解锁
    /// </summary>
    public bool IsUnLockTankChipSystem()
    {
        return GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.JoinBattleCount >=
               GameSystem.Instance.ResourseManager.GetGameParamIntValue("chip_lottery_open_battle_times");
    }

    /// <summary>
    /// 科技树是否已解锁
    /// </summary>
    public bool IsUnLockTankTech()
    {
        return GameSystem.Instance.PlayerInfo.TechDataInfo.isUnlockTech();
    }
    
    /// <summary>
    /// 仓库是否已解锁
    /// </summary>
    public bool IsUnLockTankProp()
    {
        return GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.JoinBattleCount >=
               GameSystem.Instance.ResourseManager.GetGameParamIntValue("item_open_battle_times");
    }

    /// <summary>
    /// 模式选择是否已解锁
    /// </summary>
    public bool IsUnLockMatchMode()
    {
        return GameSystem.Instance.PlayerInfo.PlayerModeInfo.IsSelectModeOpen();
    }

    /// <summary>
    /// 芯片超市是否已解锁
    /// </summary>
    public bool IsUnLockChipStore()
    {
        return GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.JoinBattleCount >=
               GameSystem.Instance.ResourseManager.GetGameParamIntValue("chip_open_battle_times");
    }

    /// <summary>
    /// Uses the fields cached by InitUI, so it must not be called before InitUI.
    /// </summary>
    public void CheckModuleIsUnLockAndUpdateUI()
    {
        _transTankPart.gameObject.SetActive(IsUnLockTankPart());
        _transTankSkill.gameObject.SetActive(IsUnLockTankSkill());
        _transTankChipSystem.gameObject.SetActive(IsUnLockTankChipSystem());

        bool unlockTech = IsUnLockTankTech();
        _transTankTech.gameObject.SetActive(unlockTech);
        if (unlockTech)
        {
            // The tech cells are refreshed only while the tech bar is shown.
            GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.updateTechCellsInfo();
        }

        bool unlockTankProp = IsUnLockTankProp();
        _transTankProp.gameObject.SetActive(unlockTankProp);

        // The start menu gets the warehouse state in both cases, so it can lock its entry as well
        // as unlock it.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.UpdateStartMenuCangkuState(unlockTankProp);

        _transChipStore.gameObject.SetActive(IsUnLockChipStore());

        bool isUnLockMatchMode = IsUnLockMatchMode();
        if (!isUnLockMatchMode)
        {
            _BtnMatchMode.isEnabled = false;
            _lblMatchModeTips.transform.parent.gameObject.SetActive(true);
            // The count shown is the number of wins still needed: with battle_protect_times of 5
            // and 2 wins, the tip shows 3.
            _lblMatchModeTips.text = string.Format(Extensions.Translate("VictorySomeTimesAfterOpen"),
                GameSystem.Instance.ResourseManager.GetGameParamIntValue("battle_protect_times") -
                GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.WinCount);
        }
        else
        {
            // Enables the button and hides the tip, which clears a locked state left by an earlier
            // call.
            _BtnMatchMode.isEnabled = true;
            _lblMatchModeTips.transform.parent.gameObject.SetActive(false);
        }
    }
}
