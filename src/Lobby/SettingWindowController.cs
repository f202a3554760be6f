using Net.Model;
using UnityEngine;

/// <summary>
/// 设置界面：语言列表，选中的语言打勾；选择语言后保存设置并重新读取词表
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
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);

        _gridLanguage.ClearChilddren();
        foreach (t_language_templete languageTemplate in GameSystem.Instance.ResourseManager.BaseData.t_language_templete_List)
        {
            GameObject languageObj = (GameObject)Object.Instantiate(_languageItemObj);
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
    /// 选择语言：保存到用户设置，重新读取词表，刷新各行的勾
    /// </summary>
    public void OnSelectLanguage(LanguageItem languageItem)
    {
        GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType = languageItem.LanguageTemplate.id;
        GameSystem.Instance.UserSettingManager.SaveUserSettingInfo();
        GameSystem.Instance.ResourseManager.LanguageService.InitLocalization();

        foreach (LanguageItem item in _gridLanguage.GetComponentsInChildren<LanguageItem>())
        {
            item.Init();
        }
    }

    #endregion
}
