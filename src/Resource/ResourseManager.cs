/*
 * Holds the resource services and the static data. The constructor reads BaseData and the game
 * parameter table from Resources, and builds GameBaseDataManager over that same BaseData. The
 * services are created once as fields. The local resource list is read from persistent storage
 * once and cached, so callers such as ObjectPoolManager change state on the same ResourseItemInfo
 * instances. GetResourseItemList and CreateResourseItemInfo turn list JSON and ResourceItem
 * entries into those infos, and DelayDownloadResourceManager uses them too.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// 基础资源管理：静态数据、词表、游戏参数、本地资源列表，以及文件、网络、资源包的各个服务
/// </summary>
public class ResourseManager
{
    #region field attribute

    private const string BaseDataPath = "Data/BaseData";
    private const string GameParamPath = "Data/GameParam";
    private const string LocalResourceListPath = "ResourseManager/Config/ResourseListInfo.json";

    private readonly UpdateManager _updateManager = new UpdateManager();
    private readonly WWWResourceManager _wwwResourceManager = new WWWResourceManager();
    private readonly IOService _ioService = new IOService();
    private readonly WWWService _wwwService = new WWWService();
    private readonly LanguageService _languageService = new LanguageService();
    private readonly BaseData _baseData;
    private readonly GameBaseDataManager _gameBaseDataManager;
    /// <summary>
    /// Raw strings; the typed getters parse them again on each call.
    /// </summary>
    private readonly Dictionary<string, string> _gameParamDic;
    private ServerStateInfo _serverStateInfo;

    /// <summary>
    /// 本地资源列表，读取一次后一直使用同一批实例
    /// </summary>
    private List<ResourseItemInfo> _resourseItemInfoList;

    public UpdateManager UpdateManager
    {
        get { return _updateManager; }
    }

    public WWWResourceManager WWWResourceManager
    {
        get { return _wwwResourceManager; }
    }

    public IOService IOService
    {
        get { return _ioService; }
    }

    public WWWService WWWService
    {
        get { return _wwwService; }
    }

    public LanguageService LanguageService
    {
        get { return _languageService; }
    }

    public BaseData BaseData
    {
        get { return _baseData; }
    }

    public GameBaseDataManager GameBaseDataManager
    {
        get { return _gameBaseDataManager; }
    }

    /// <summary>
    /// 启动时从服务器状态接口取得
    /// </summary>
    public ServerStateInfo ServerStateInfo
    {
        get { return _serverStateInfo; }
        set { _serverStateInfo = value; }
    }

    private List<ShopItemTemplate> _shopItemTemplateList;

    /// <summary>
    /// 商城商品（Resources/Data/ShopItemTemplate.json），第一次使用时读取
    /// </summary>
    public List<ShopItemTemplate> ShopItemTemplateList
    {
        get
        {
            if (_shopItemTemplateList == null)
            {
                // Only the first access reads the asset. If the asset is missing, reading .text
                // throws, the cache stays null, and the next access tries again.
                _shopItemTemplateList = JsonMapper.ToObject<List<ShopItemTemplate>>(Resources.Load<TextAsset>("Data/ShopItemTemplate").text);
            }
            return _shopItemTemplateList;
        }
    }

    #endregion

    public ResourseManager()
    {
        // Runs at construction, so a missing or malformed BaseData or GameParam asset makes
        // creating this manager throw.
        _baseData = JsonMapper.ToObject<BaseData>(Resources.Load<TextAsset>(BaseDataPath).text);
        // Given the same BaseData instance, so template updates are visible through the BaseData
        // property.
        _gameBaseDataManager = new GameBaseDataManager(_baseData);
        _gameParamDic = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>(GameParamPath).text);
    }

    #region method

    /// <summary>
    /// 注销时卸载已加载的资源包
    /// </summary>
    public void Reset()
    {
        _wwwResourceManager.Reset();
    }

    /// <summary>
    /// 本地资源列表（持久化目录的 ResourseManager/Config/ResourseListInfo.json，没有时为空表）；
    /// 第一次读取后缓存，之后每次返回同一个列表
    /// </summary>
    public void LoadLocalResourceList(Action<bool, string, List<ResourseItemInfo>> onComplete)
    {
        if (_resourseItemInfoList == null)
        {
            try
            {
                LoadBytesResult loadResult = _ioService.LoadPersistentFileBuffer(LocalResourceListPath);
                // A missing or unreadable file is not an error and gives an empty list; only
                // decoding or JSON parse failures reach the catch.
                _resourseItemInfoList = loadResult.IsSuccess
                    ? GetResourseItemList(new UTF8Encoding(false).GetString(loadResult.Bytes))
                    : new List<ResourseItemInfo>();
            }
            catch (Exception e)
            {
                Logger.LogError("LoadLocalResourceList:" + e.Message);
                // The cache stays null after a failure, so the next call tries again.
                onComplete(false, e.Message, null);
                return;
            }
        }
        // Later calls return this same list object, so changes callers make to its items persist
        // for everyone.
        onComplete(true, string.Empty, _resourseItemInfoList);
    }

    public bool IsResourseItemInfoListLoaded()
    {
        return _resourseItemInfoList != null;
    }

    /// <summary>
    /// 解析资源列表 JSON：ResourceItemList 为主资源，DependenceResourceItemList 为依赖资源
    /// </summary>
    public List<ResourseItemInfo> GetResourseItemList(string json)
    {
        ResourseListInfo listInfo = JsonMapper.ToObject<ResourseListInfo>(json);
        List<ResourseItemInfo> resourseItemList = new List<ResourseItemInfo>();
        foreach (ResourceItem item in listInfo.ResourceItemList)
        {
            // Main resources come first and dependencies after them; IsDependence records which
            // list an entry came from.
            resourseItemList.Add(CreateResourseItemInfo(item, false));
        }
        foreach (ResourceItem item in listInfo.DependenceResourceItemList)
        {
            resourseItemList.Add(CreateResourseItemInfo(item, true));
        }
        return resourseItemList;
    }

    /// <summary>
    /// 资源列表中的一项对应的资源包信息
    /// </summary>
    public ResourseItemInfo CreateResourseItemInfo(ResourceItem item, bool isDependence)
    {
        // SubAssets takes the ResourceItem's list object itself, so changes through either object
        // are shared.
        return new ResourseItemInfo()
        {
            ResourceID = item.ID,
            ResourceName = item.ResourceName,
            ResoursePath = item.Path,
            MD5 = item.MD5,
            LastWriteTime = item.LastWriteTime,
            ResourceLength = item.Length,
            SubAssets = item.SubAsset,
            IsDependence = isDependence,
        };
    }

    public string GetGameWordValue(string key)
    {
        return _languageService.GetGameWordValue(key);
    }

    /// <summary>
    /// 游戏参数（Resources/Data/GameParam.json）
    /// </summary>
    public string GetGameParamStringValue(string key)
    {
        // A missing key throws KeyNotFoundException, and the typed getters below throw it too.
        return _gameParamDic[key];
    }

    public int GetGameParamIntValue(string key)
    {
        return int.Parse(_gameParamDic[key], CultureInfo.InvariantCulture);
    }

    public float GetGameParamFloatValue(string key)
    {
        // Invariant culture makes "1.5" read as 1.5 whatever the device locale; non-numeric text
        // throws FormatException.
        return float.Parse(_gameParamDic[key], CultureInfo.InvariantCulture);
    }

    #endregion
}
