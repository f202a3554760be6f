/*
 * Builds all settings in the constructor. The packaged GameSetting JSON gives debug mode, app
 * version and server addresses, the persistent UserSettingInfo.json gives per-device settings, and
 * PlayerPrefs gives the log switch. GameSystem.Instance.ResourseManager must exist first, because
 * its IOService is used here. Per-device settings reach disk only through SaveUserSettingInfo,
 * while the resource version and the log switch go to PlayerPrefs as soon as their methods run.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏设置：安装包中的配置文件 Resources/Setting/GameSetting.json（调试模式、App 版本、服务器地址），
/// 玩家的本机设置，以及本地资源版本
/// </summary>
public class UserSettingManager
{
    #region field attribute

    private const string GameSettingPath = "Setting/GameSetting";
    private const string UserSettingInfoPath = "Setting/UserSettingInfo.json";
    private const string LocalResourceVersionKey = "CurrentLocalResourceVersion";
    private const string EnableLogKey = "IsEnableLog";

    private readonly UserSettingInfo _userSettingInfo;
    private readonly Version _curAppVersion;
    private readonly bool _isDebugMode;
    private string _serverStateBaseUrl;
    private string _resourseServerBaseAddress;
    private readonly string _gameServerIP;
    private int _gameServerPort;
    /// <summary>
    /// Starts at 1, meaning no scaling; nothing in this class reads it from a file or saves it.
    /// </summary>
    private float _turretRotateSpeed2Scale = 1f;

    public UserSettingInfo UserSettingInfo
    {
        get { return _userSettingInfo; }
    }

    /// <summary>
    /// 调试模式：服务器状态读取资源服务器上的 ResourseState.html，游戏服务器用本配置的地址
    /// </summary>
    public bool IsDebugMode
    {
        get { return _isDebugMode; }
    }

    public string ServerStateBaseUrl
    {
        get { return _serverStateBaseUrl; }
        set { _serverStateBaseUrl = value; }
    }

    /// <summary>
    /// 资源服务器地址，以 "/" 结尾
    /// </summary>
    public string ResourseServerBaseAddress
    {
        get { return _resourseServerBaseAddress; }
        set { _resourseServerBaseAddress = value; }
    }

    public string GameServerIP
    {
        get { return _gameServerIP; }
    }

    public int GameServerPort
    {
        get { return _gameServerPort; }
        set { _gameServerPort = value; }
    }

    public Version CurAppVersion
    {
        get { return _curAppVersion; }
    }

    /// <summary>
    /// 本地资源版本，从未更新过时为 null
    /// </summary>
    public Version CurrentLocalResourceVersion
    {
        get
        {
            // A missing key yields the null default; a stored string that System.Version cannot
            // parse makes this getter throw.
            string version = PlayerPrefs.GetString(LocalResourceVersionKey, null);
            return string.IsNullOrEmpty(version) ? null : new Version(version);
        }
    }

    /// <summary>
    /// 操控模式下炮塔旋转速度的缩放
    /// </summary>
    public float TurretRotateSpeed2Scale
    {
        get { return _turretRotateSpeed2Scale; }
        set { _turretRotateSpeed2Scale = value; }
    }

    #endregion

    public UserSettingManager()
    {
        // The TextAsset must exist under Resources; a null asset throws here on .text.
        JsonData gameSetting = JsonMapper.ToObject(Resources.Load<TextAsset>(GameSettingPath).text);
        // Each key must be present with the JSON type its explicit JsonData cast expects, for
        // example GameServerPort as a number, not a quoted string.
        _isDebugMode = (bool)gameSetting["IsDebugMode"];
        // AppVersion must parse as System.Version, such as "1.2.3", with two to four numeric
        // parts.
        _curAppVersion = new Version((string)gameSetting["AppVersion"]);
        _serverStateBaseUrl = (string)gameSetting["ServerStateBaseUrl"];
        _resourseServerBaseAddress = (string)gameSetting["ResourseServerBaseAddress"];
        _gameServerIP = (string)gameSetting["GameServerIP"];
        _gameServerPort = (int)gameSetting["GameServerPort"];

        LoadBytesResult loadResult = GameSystem.Instance.ResourseManager.IOService.LoadPersistentFileBuffer(UserSettingInfoPath);
        // Defaults take the language from Application.systemLanguage and keep SoundValue's
        // initializer of 1; they are not written to disk until SaveUserSettingInfo runs.
        _userSettingInfo = loadResult.IsSuccess
            ? SerializeUtil.JsonDeserialize<UserSettingInfo>(loadResult.Bytes)
            : new UserSettingInfo() { LanguageType = (int)Application.systemLanguage };

        // A missing key counts as 1, so logging stays on until SetEnableLog(false) has been
        // stored.
        Logger.IsEnableLog = PlayerPrefs.GetInt(EnableLogKey, 1) == 1;
    }

    #region method

    /// <summary>
    /// 保存玩家的本机设置
    /// </summary>
    public void SaveUserSettingInfo()
    {
        GameSystem.Instance.ResourseManager.IOService.SavePersistentFile(UserSettingInfoPath, SerializeUtil.JsonSerializeToBuffer(_userSettingInfo));
    }

    /// <summary>
    /// 资源更新完成后，把服务器的资源版本记为本地资源版本
    /// </summary>
    public void SaveCurrentServerVersionInfo()
    {
        // Requires ServerStateInfo to be loaded; the version is stored through ToString so
        // CurrentLocalResourceVersion can parse it back.
        PlayerPrefs.SetString(LocalResourceVersionKey, GameSystem.Instance.ResourseManager.ServerStateInfo.ResourceVersion.ToString());
    }

    /// <summary>
    /// 打开或关闭 Log 与 LogWarning 的输出，并保存
    /// </summary>
    public void SetEnableLog(bool isEnable)
    {
        Logger.IsEnableLog = isEnable;
        PlayerPrefs.SetInt(EnableLogKey, isEnable ? 1 : 0);
    }

    #endregion
}
