/*
 * Describes one asset bundle from the resource list and carries its runtime load state, so the
 * same instance is loaded and unloaded in place. Its local path is ResoursePath under the
 * ResourseManager/ folder in persistent storage. Its web path adds the resource server address and
 * the platform string in front. Dependencies appear twice: SubAssets holds their paths from the
 * list, and the sub-info list holds their instances. The sub-info list must be filled through
 * AddSubResItemInfo before IsCanBeginLoadFromDisk or SetIsAutoUnloadAssetbundleFalse can see the
 * dependencies.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一个资源包的信息与运行时加载状态；本地资源列表缓存同一批实例，状态保存在实例上
/// </summary>
public class ResourseItemInfo
{
    #region field attribute

    /// <summary>
    /// 随安装包发布的资源路径前缀
    /// </summary>
    public const string StreamingAssetsPrefix = "StreamingAssets/";

    /// <summary>
    /// 下载的资源保存在持久化目录的这个文件夹下
    /// </summary>
    public const string LocalAssetFolder = "ResourseManager/";

    /// <summary>
    /// Starts at NotLoad and returns there after ReleaseAsset.
    /// </summary>
    private AssetLoadState _curAssetLoadState = AssetLoadState.NotLoad;
    private List<string> _subAssets = new List<string>();
    /// <summary>
    /// Filled only through AddSubResItemInfo; while it is empty, the dependency checks below pass
    /// at once.
    /// </summary>
    private readonly List<ResourseItemInfo> _subResItemInfoList = new List<ResourseItemInfo>();

    public string ResourceID { get; set; }
    public string ResourceName { get; set; }
    public string ResoursePath { get; set; }
    public string MD5 { get; set; }
    public string LastWriteTime { get; set; }
    public long ResourceLength { get; set; }
    public bool IsDependence { get; set; }
    public AssetBundle AssetBundle { get; set; }
    public bool IsAutoUnloadAssetbundleFalse { get; set; }
    /// <summary>
    /// 对象池正在使用此资源
    /// </summary>
    public bool IsInObjectPool { get; set; }

    /// <summary>
    /// 依赖的资源包路径
    /// </summary>
    public List<string> SubAssets
    {
        get { return _subAssets; }
        set { _subAssets = value; }
    }

    public AssetLoadState CurAssetLoadState
    {
        get { return _curAssetLoadState; }
        set { _curAssetLoadState = value; }
    }

    /// <summary>
    /// 持久化目录下的相对路径
    /// </summary>
    public string ResourseRelativePath
    {
        // E.g. ResoursePath ui/main.unity3d gives ResourseManager/ui/main.unity3d.
        get { return LocalAssetFolder + ResoursePath; }
    }

    /// <summary>
    /// 下载地址：资源服务器/平台/ResourseManager/路径
    /// </summary>
    public string ResourseWebPath
    {
        // Only one slash is inserted, after the platform string; any separator between the server
        // address and the platform must already end ResourseServerBaseAddress.
        get { return GameSystem.Instance.UserSettingManager.ResourseServerBaseAddress + GameSystem.Instance.CommonService.PlatformString + "/" + ResourseRelativePath; }
    }

    #endregion

    #region method

    /// <summary>
    /// 内容相同（MD5 一致）
    /// </summary>
    public bool IsSame(ResourseItemInfo other)
    {
        // Paths are not compared: two infos with equal MD5 count as the same, and that includes
        // two null MD5s.
        return other != null && other.MD5 == MD5;
    }

    /// <summary>
    /// 持久化目录下已有此资源包
    /// </summary>
    public bool IsLocalExist()
    {
        return GameSystem.Instance.ResourseManager.IOService.IsPersistentFileExist(ResourseRelativePath);
    }

    public void ClearSubResItemInfo()
    {
        _subResItemInfoList.Clear();
    }

    public void AddSubResItemInfo(ResourseItemInfo subResItemInfo)
    {
        _subResItemInfoList.Add(subResItemInfo);
    }

    /// <summary>
    /// 未加载，且依赖的资源都已加载
    /// </summary>
    public bool IsCanBeginLoadFromDisk()
    {
        // With no dependencies registered, only the NotLoad check applies; one dependency still
        // Loading blocks the start.
        return _curAssetLoadState == AssetLoadState.NotLoad
            && _subResItemInfoList.TrueForAll(p => p.CurAssetLoadState == AssetLoadState.Loaded);
    }

    /// <summary>
    /// 标记此资源及其依赖可被 UnloadAssetbundleAsFalse 卸载
    /// </summary>
    public void SetIsAutoUnloadAssetbundleFalse(bool isAutoUnloadFalse)
    {
        IsAutoUnloadAssetbundleFalse = isAutoUnloadFalse;
        foreach (ResourseItemInfo subResItemInfo in _subResItemInfoList)
        {
            // Only direct dependencies are marked; their own dependencies are not reached.
            subResItemInfo.IsAutoUnloadAssetbundleFalse = isAutoUnloadFalse;
        }
    }

    /// <summary>
    /// 不在对象池中，且没有正在加载
    /// </summary>
    public bool IsCanUnload()
    {
        // Any state besides Loading and LoadSuccessWaitCallback is unloadable once no pool uses
        // the pack.
        return !IsInObjectPool
            && _curAssetLoadState != AssetLoadState.Loading
            && _curAssetLoadState != AssetLoadState.LoadSuccessWaitCallback;
    }

    /// <summary>
    /// 卸载资源包，回到未加载状态，同一实例可再次加载
    /// </summary>
    public void ReleaseAsset(bool unloadAllLoadedObjects)
    {
        if (AssetBundle != null)
        {
            // With true, Unity also unloads assets already loaded from the bundle; with false they
            // stay in memory.
            AssetBundle.Unload(unloadAllLoadedObjects);
            AssetBundle = null;
        }
        // The state resets even when no bundle was held.
        _curAssetLoadState = AssetLoadState.NotLoad;
    }

    #endregion
}
