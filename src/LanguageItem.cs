/*
 * One row of the language list: Init fills the label from the assigned language template and shows
 * the check mark only when that template matches the user's saved language setting, and a click
 * hands the row to the settings window.
 */
using Net.Model;
using UnityEngine;

/// <summary>
/// Item 描述界面 : 语言设置.
/// </summary>
public class LanguageItem : MonoBehaviour
{
    private UILabel _lblName;
    private Transform _spriteMark;
    /// <summary>
    /// 对应的语言模板
    /// </summary>
    [HideInInspector]
    public t_language_templete LanguageTemplate;

    public void Init()
    {
        _spriteMark = transform.Find("SpriteMark");
        _lblName = transform.Find("LblLanguage").GetComponent<UILabel>();
        this.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        if (LanguageTemplate != null)
        {
            _lblName.text = LanguageTemplate.name;
            var setLanguage = GameSystem.Instance.ResourseManager.LanguageService.GetUserSettingLanguage();
            // When there is no template or no saved setting, the mark keeps whatever active state
            // it had in the prefab.
            if (setLanguage != null)
            {
                if (setLanguage == LanguageTemplate)
                {
                    _spriteMark.gameObject.SetActive(true);
                }
                else
                {
                    _spriteMark.gameObject.SetActive(false);
                }
            }

        }
    }

    private void OnClick()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SettingWindowController.OnSelectLanguage(this);
    }
}
