/*
 * Loads a JSON word table from Resources for the language stored in user settings, falling back to
 * the Chinese table, and answers key lookups from it. GetGameWordValue loads the table on first
 * use; calling InitLocalization again rebuilds it from the current setting. The template lookups
 * read BaseData and match a template's id to the SystemLanguage value.
 */
using System.Collections.Generic;
using LitJson;
using Net.Model;
using UnityEngine;

/// <summary>
/// 多语言：按用户设置的语言读取 Resources/Data/Language/ 下的词表
/// </summary>
public class LanguageService
{
    #region field attribute

    private const string WordTablePath = "Data/Language/";

    private Dictionary<string, string> _gameWordDic;

    #endregion

    #region method

    /// <summary>
    /// 读取当前语言的词表，没有该语言的词表时用中文
    /// </summary>
    public void InitLocalization()
    {
        // The enum's name forms the asset name, e.g. English gives Data/Language/English.
        SystemLanguage language = (SystemLanguage)GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType;
        TextAsset wordTable = Resources.Load<TextAsset>(WordTablePath + language);
        if (wordTable == null)
        {
            // If the Chinese table is also absent, wordTable stays null and reading its text
            // throws.
            wordTable = Resources.Load<TextAsset>(WordTablePath + SystemLanguage.Chinese);
        }
        _gameWordDic = JsonMapper.ToObject<Dictionary<string, string>>(wordTable.text);
        Logger.Log("InitLocalization:" + wordTable.name);
    }

    /// <summary>
    /// 第一次使用时读取词表；词表中没有的键原样返回
    /// </summary>
    public string GetGameWordValue(string key)
    {
        if (_gameWordDic == null)
        {
            InitLocalization();
        }
        string value;
        // A null key or a missing entry returns the key itself, so untranslated keys show as-is.
        if (key != null && _gameWordDic.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    public t_language_templete GetLanguageTemplate(SystemLanguage language)
    {
        // Returns null when no template has that id.
        return GameSystem.Instance.ResourseManager.BaseData.t_language_templete_List.Find(p => p.id == (int)language);
    }

    /// <summary>
    /// 用户设置的语言，模板中没有该语言时为 null
    /// </summary>
    public t_language_templete GetUserSettingLanguage()
    {
        return GetLanguageTemplate((SystemLanguage)GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType);
    }

    #endregion
}
