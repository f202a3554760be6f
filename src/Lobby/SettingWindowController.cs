/*
 * Settings screen that, at init, shows or hides the language list and the switch-account button
 * according to the external listener. The external caller may take over the button; otherwise a
 * click runs onChangeAccount. Each visit rebuilds one LanguageItem row per language template.
 * Picking a language stores its id in the user settings, saves them, reloads localization and
 * re-initializes every row.
 */
using Net.Model;
using UnityEngine;

/// <summary>
/// 设置界面：语言列表，选中的语言打勾；选择语言后保存设置并重新读取词表；切换账号按钮
/// </summary>
public class SettingWindowController : LobbyMenuBase
{
    #region field attribute

    private UIGrid _gridLanguage;
    private Object _languageItemObj;

    #endregion

    #region override

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _gridLanguage = transform.Find("Window/Language/Grid").GetComponent<UIGrid>();
        _languageItemObj = this.GetGameParam("LanguageItem");

        // 渠道不允许切换账号、不显示切换语言时隐藏按钮和语言列表；渠道自己处理切换账号按钮时不再挂点击
        IExternalListener externalListener = GameSystem.Instance.ExternalInteractionController.ExternalListener;
        transform.Find("Window/Language").gameObject.SetActive(externalListener.IsShowChangeLanguage);
        UIButton btnChangeAccount = transform.Find("Window/BtnChangeAccount").GetComponent<UIButton>();
        btnChangeAccount.gameObject.SetActive(externalListener.IsEnableSwitchAccount);
        if (!GameSystem.Instance.ExternalInteractionController.ExternalCaller.UpdateChangeAccountButton(btnChangeAccount))
        {
            // EventDelegate.Set replaces the button's onClick list instead of adding to it, so
            // running init again does not stack handlers.
            EventDelegate.Set(btnChangeAccount.onClick, onChangeAccount);
        }
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        // Rows are cleared and rebuilt on every visit.
        _gridLanguage.ClearChilddren();
        foreach (t_language_templete languageTemplate in GameSystem.Instance.ResourseManager.BaseData.t_language_templete_List)
        {
            GameObject languageObj = (GameObject)Object.Instantiate(_languageItemObj);
            // Reparenting keeps the world transform, so the local position and scale are reset for
            // the grid layout.
            languageObj.transform.parent = _gridLanguage.transform;
            languageObj.transform.localPosition = Vector3.zero;
            languageObj.transform.localScale = Vector3.one;

            LanguageItem languageItem = languageObj.AddComponent<LanguageItem>();
            languageItem.LanguageTemplate = languageTemplate;
            languageItem.Init();
        }
        _gridLanguage.BeginReposition();
    }

    #endregion

    #region method

    /// <summary>
    /// 切换账号：苹果上打开账号管理界面，其他平台交给渠道切换
    /// </summary>
    private void onChangeAccount()
    {
        // The platform is checked at click time; only the iPhone player opens
        // AppstoreAccountManagerController.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.AppstoreAccountManagerController.NavigateTo();
        }
        else
        {
            GameSystem.Instance.ExternalInteractionController.ExternalCaller.ChangePlatformAccount();
        }
    }

    /// <summary>
    /// 选择语言：保存到用户设置，重新读取词表，刷新各行的勾
    /// </summary>
    public void OnSelectLanguage(LanguageItem languageItem)
    {
        // The new language id is saved before localization is reloaded.
        GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType = languageItem.LanguageTemplate.id;
        GameSystem.Instance.UserSettingManager.SaveUserSettingInfo();
        GameSystem.Instance.ResourseManager.LanguageService.InitLocalization();

        // Existing rows are re-initialized in place instead of the grid being rebuilt.
        foreach (LanguageItem item in _gridLanguage.GetComponentsInChildren<LanguageItem>())
        {
            item.Init();
        }
    }

    #endregion
}
