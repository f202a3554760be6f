/*
 * Tracks two lists of map resource packs that are downloaded later: one for the GuardGlory mode
 * and one for every other mode. UpdateDelayDownloadResList replaces both lists. The Is...Fully
 * checks read each pack from persistent storage and compare its MD5 with the list entry.
 * BeginDownloadModeResource converts the chosen list back into ResourseItemInfo, raises that
 * list's downloading flag and hands the items to UpdateManager. When the download ends it clears
 * the flag, asks UpdateManager to save this manager, and reports the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileEncodingLib;

/// <summary>
/// 延迟下载的地图资源（夺旗战 ScenesDuoqi、守卫荣耀 ScenesDefense）；
/// 由 UpdateManager 加密保存在 Setting/DelayDownloadResourceInfo.bin
/// </summary>
public class DelayDownloadResourceManager
{
    #region field attribute

    private List<ResourceItem> _duoqiResourceItemList = new List<ResourceItem>();
    private List<ResourceItem> _defenseResourceItemList = new List<ResourceItem>();
    /// <summary>
    /// Raised by BeginDownloadModeResource and cleared in its completion callback; nothing else
    /// here changes these flags.
    /// </summary>
    private bool _isDuoqiResDownloading;
    private bool _isDefenseResDownloading;

    /// <summary>
    /// 夺旗战地图资源
    /// </summary>
    public List<ResourceItem> DuoqiResourceItemList
    {
        get { return _duoqiResourceItemList; }
        set { _duoqiResourceItemList = value; }
    }

    /// <summary>
    /// 守卫荣耀地图资源
    /// </summary>
    public List<ResourceItem> DefenseResourceItemList
    {
        get { return _defenseResourceItemList; }
        set { _defenseResourceItemList = value; }
    }

    #endregion

    #region method

    public void UpdateDelayDownloadResList(List<ResourseItemInfo> duoqiResList, List<ResourseItemInfo> defenseResList)
    {
        // Replaces rather than merges; createResourceItem builds a new ResourceItem with its own
        // SubAsset list, so later edits to the source infos don't reach these lists.
        _duoqiResourceItemList = duoqiResList.ConvertAll(createResourceItem);
        _defenseResourceItemList = defenseResList.ConvertAll(createResourceItem);
    }

    public bool IsDupqiResourceFully()
    {
        return isResourceFully(_duoqiResourceItemList);
    }

    public bool IsDuoqiResDownloading()
    {
        return _isDuoqiResDownloading;
    }

    public bool IsDefenseResourceFully()
    {
        return isResourceFully(_defenseResourceItemList);
    }

    public bool IsDefenseResDownloading()
    {
        return _isDefenseResDownloading;
    }

    /// <summary>
    /// 下载模式的地图资源（守卫荣耀为守卫荣耀地图，其余为夺旗战地图）：下载中标记，下载完保存列表后回调是否成功
    /// </summary>
    public void BeginDownloadModeResource(MatchMode matchMode, Action<float> onProgress, Action<bool> onComplete)
    {
        bool isDefense = matchMode == MatchMode.GuardGlory;
        // Only GuardGlory selects the defense list; every other MatchMode downloads the flag-map
        // list.
        List<ResourseItemInfo> itemInfoList = (isDefense ? _defenseResourceItemList : _duoqiResourceItemList).ConvertAll(p => GameSystem.Instance.ResourseManager.CreateResourseItemInfo(p, false));
        // Progress is downloaded bytes over this sum; e.g. packs of 300 and 700 bytes total 1000,
        // so 250 downloaded reports 0.25.
        float totalLength = itemInfoList.Sum(p => p.ResourceLength);
        setDownloading(isDefense, true);
        GameSystem.Instance.ResourseManager.UpdateManager.UpdateResourse(itemInfoList, 0, null, downloadedLength => onProgress(downloadedLength / totalLength), (isSuccess, errorText) =>
        {
            setDownloading(isDefense, false);
            // Saved on success and on failure alike, and before onComplete, so the caller hears
            // the result only after the save call.
            GameSystem.Instance.ResourseManager.UpdateManager.SaveDelayDownloadResourceManager();
            onComplete(isSuccess);
        });
    }

    private void setDownloading(bool isDefense, bool isDownloading)
    {
        if (isDefense)
        {
            _isDefenseResDownloading = isDownloading;
        }
        else
        {
            _isDuoqiResDownloading = isDownloading;
        }
    }

    private ResourceItem createResourceItem(ResourseItemInfo item)
    {
        return new ResourceItem()
        {
            ID = item.ResourceID,
            LastWriteTime = item.LastWriteTime,
            Length = item.ResourceLength,
            MD5 = item.MD5,
            Path = item.ResoursePath,
            ResourceName = item.ResourceName,
            SubAsset = new List<string>(item.SubAssets),
        };
    }

    /// <summary>
    /// 每个资源包都已下载到本地，且内容与列表中的 MD5 一致
    /// </summary>
    private bool isResourceFully(List<ResourceItem> resourceItemList)
    {
        foreach (ResourceItem item in resourceItemList)
        {
            LoadBytesResult loadResult = GameSystem.Instance.ResourseManager.IOService.LoadPersistentFileBuffer(ResourseItemInfo.LocalAssetFolder + item.Path);
            // A missing or unreadable file counts as incomplete, and so does an MD5 mismatch; the
            // first such pack ends the scan, and an empty list counts as complete.
            if (!loadResult.IsSuccess || MD5Lib.GetMD5FromBytes(loadResult.Bytes) != item.MD5)
            {
                return false;
            }
        }
        return true;
    }

    #endregion
}
