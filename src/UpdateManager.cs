/*
 * Decides on and carries out client updates: it fetches a server status record, compares version
 * numbers to pick an update mode, and downloads changed resource files into persistent storage. A
 * resource update runs UpdateGame → loadUpdateResourseList → loadServerResourceList, then the
 * local list load, then analyzUpdateResourceList. That last step merges the server list into the
 * local one, separates delay-download scene items and yields the download list. UpdateResourse
 * then fetches the items one after another, and resetResourceJsonInfo writes the merged list and
 * advances the stored version. CheckUpdate reads the local resource version and the app version
 * from user settings, and may clear local assets before a resource update. Delay-download
 * information lives in one lazily loaded, encoded file whose cached instance is rewritten after
 * each update run passes it new item lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileEncodingLib;
using UnityEngine;

/// <summary>
/// 更新管理
/// </summary>
public class UpdateManager
{
    /// <summary>
    /// Cached instance behind the DelayDownloadResourceManager property. It is null until first
    /// access and is replaced whenever saveDelayDownloadResourceManager runs, so after a save the
    /// property returns the object just written.
    /// </summary>
    private DelayDownloadResourceManager _delayDownloadResourceManager;

    /// <summary>
    /// Path relative to persistent storage, shared by the load, remove and save calls for the
    /// encoded delay-download file.
    /// </summary>
    private string _delayDownloadResourceManagerPath= "Setting/DelayDownloadResourceInfo.bin";

    public DelayDownloadResourceManager DelayDownloadResourceManager
    {
        get
        {
            // The file is loaded only once. On first access it is read and decoded. A missing or
            // unreadable file gives a fresh manager that is saved at once. A file that fails to
            // deserialize is deleted and replaced the same way. Later accesses return the cached
            // object without touching storage.
            if(_delayDownloadResourceManager == null)
            {
                LoadBytesResult loadResult = GameSystem.Instance.ResourseManager.IOService.LoadPersistentFileBuffer(_delayDownloadResourceManagerPath);
                if(loadResult.IsSuccess)
                {
                    //解密
                    byte[] buffer = EncodeFile.EncryptXORAll(loadResult.Bytes);
                    // The routine that encodes on save is applied again before parsing here, so
                    // reading the file back depends on applying it twice restoring the original
                    // bytes.
                    try
                    {
                        _delayDownloadResourceManager = SerializeUtil.JsonDeserialize<DelayDownloadResourceManager>(buffer);
                    }
                    catch
                    {
                        //清除旧的
                        GameSystem.Instance.ResourseManager.IOService.RemovePersistentFile(_delayDownloadResourceManagerPath);
                        // Any deserialization exception drops the stored file before a new empty
                        // manager is created and saved, so the next load doesn't meet the same bad
                        // data.
                        _delayDownloadResourceManager = createDelayDownloadResourceManager();
                    }
                }
                else
                {
                    _delayDownloadResourceManager = createDelayDownloadResourceManager(); 
                }
            }
            return _delayDownloadResourceManager;
        }
    }

    /// <summary>
    /// Builds an empty manager and writes it out straight away, so the file exists for later loads;
    /// the save also puts it into the cached field.
    /// </summary>
    private DelayDownloadResourceManager createDelayDownloadResourceManager()
    {
        DelayDownloadResourceManager createInfo = new DelayDownloadResourceManager();
        saveDelayDownloadResourceManager(createInfo);

        return createInfo;
    }

    /// <summary>
    /// Serializes to JSON bytes, encodes them, writes the file, then caches the object. The cache
    /// is set only after SavePersistentFile returns, so an exception while writing leaves the
    /// previously cached object in place.
    /// </summary>
    private void saveDelayDownloadResourceManager(DelayDownloadResourceManager delayDownloadResourceManager)
    {
        byte[] buffer = SerializeUtil.JsonSerializeToBuffer(delayDownloadResourceManager);
        //加密
        buffer = EncodeFile.EncryptXORAll(buffer);

        GameSystem.Instance.ResourseManager.IOService.SavePersistentFile(_delayDownloadResourceManagerPath, buffer);
        _delayDownloadResourceManager = delayDownloadResourceManager;
    }



    /// <summary>
    /// Reading the property first loads or creates the manager, so calling this before any other
    /// access still writes a valid file.
    /// </summary>
    public void SaveDelayDownloadResourceManager()
    {
        saveDelayDownloadResourceManager(DelayDownloadResourceManager);
    }

    /// <summary>
    /// 开始升级
    /// </summary>
    public bool BeginUpdateApp()
    {
        bool retValue = false;

        string appDownloadUrl = GameSystem.Instance.ResourseManager.ServerStateInfo.DownloadAddress;
        // The download address is opened only on Android; on other platforms, or with an empty
        // address, nothing is opened and false is returned.
        if (!string.IsNullOrEmpty(appDownloadUrl) && Application.platform == RuntimePlatform.Android)
        {
            try
            {
                Application.OpenURL(appDownloadUrl);
                // True means OpenURL returned without throwing, nothing more.
                retValue = true;
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
            }
        }

        // The outcome is logged on each call through the error log, whether or not it succeeded.
        Logger.LogError("BeginUpdateApp:" + retValue);

        return retValue;
    }

    /// <summary>
    /// 加载服务器状态
    /// </summary>
    public void LoadServerState(Action<bool, ServerStateInfo> onComplete)
    {
        // These three values become lang, plat and checkVer in the release query; the platform
        // enum is sent as its integer value.
        int langType = GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType;
        int platformType = (int)(GameSystem.Instance.ExternalInteractionController.ExternalCaller.CurrentOPPlatformType);
        int auditNum = GameSystem.Instance.ExternalInteractionController.ExternalCaller.AuditNum;
        string serverStateInfoUrl = string.Empty;

        // Debug mode reads a plain-text status page from the resource server. Release mode uses
        // the configured status URL, unless a test server address is set, in which case the test
        // address is used instead.
        if (GameSystem.Instance.UserSettingManager.IsDebugMode)
        {
            serverStateInfoUrl = GameSystem.Instance.UserSettingManager.ResourseServerBaseAddress + GameSystem.Instance.CommonService.PlatformString + "/ResourseManager/Config/ResourseState.html";
        }
        else
        {
            string url = GameSystem.Instance.UserSettingManager.ServerStateBaseUrl;
            if(!string.IsNullOrEmpty( GameSystem.Instance.GameBaseController.TestServerAddress))
            {
                url = GameSystem.Instance.GameBaseController.TestServerAddress;
            }
            // The current time to millisecond precision makes each request URL different, so a
            // cache keyed on the URL won't hand back an older status.
            serverStateInfoUrl = string.Format("{0}?lang={1}&plat={2}&t={3}&checkVer={4}", url, langType, platformType, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), auditNum);
        }

        Logger.Log("LoadServerState:" + serverStateInfoUrl);

        // The callback gets (false, null) on a failed download or on any exception while parsing;
        // otherwise it gets (true, info) built by ServerStateInfo.Create.
        GameSystem.Instance.ResourseManager.WWWService.LoadUTF8String(serverStateInfoUrl, (LoadStringResult downLoadResult) =>
        {
            if (downLoadResult.IsSuccess)
            {
                try
                {
                    //解析downLoadResult
                    if (GameSystem.Instance.UserSettingManager.IsDebugMode)
                    {
                        ServerStateModel serverStateModelInfo = new ServerStateModel();
                        using (StringReader sr = new StringReader(downLoadResult.Text))
                        {
                            // Reads "Key:Value" lines until the reader reaches the end. Keys are
                            // matched against the start of the untrimmed line. Lines with other
                            // keys are ignored, so a missing key leaves the model's default for
                            // that field.
                            while (sr.Peek() != -1)
                            {
                                string lineString = sr.ReadLine();
                                if (lineString.StartsWith("ResourseVersion"))
                                {
                                    // Split(':')[1] takes only the text between the first and
                                    // second colon, so "ResourseVersion:1.2.3" gives "1.2.3". A
                                    // matching line with no colon throws, lands in the catch below
                                    // and reports failure.
                                    serverStateModelInfo.resourceVersion = lineString.Trim().Split(':')[1];
                                }
                                else if (lineString.StartsWith("ResouseServerState"))
                                {
                                    // int.Parse throws on a non-numeric value, which also ends in
                                    // (false, null).
                                    serverStateModelInfo.resourceServerState = int.Parse(lineString.Trim().Split(':')[1]);
                                }
                                else if (lineString.StartsWith("GameServerState"))
                                {
                                    serverStateModelInfo.gameServerState = int.Parse(lineString.Trim().Split(':')[1]);
                                }
                                else if (lineString.StartsWith("DownloadAddress"))
                                {
                                    // Splitting into at most two parts keeps every colon after the
                                    // key, so an address that itself contains colons, such as one
                                    // with a scheme or a port, stays whole.
                                    serverStateModelInfo.downloadAddress = lineString.Trim().Split(new[] { ':' }, 2)[1];
                                }
                            }

                            // In debug mode the server addresses come from local settings rather
                            // than the page, and the notices and platform are filled in locally.
                            serverStateModelInfo.gameAddress = GameSystem.Instance.UserSettingManager.GameServerIP;
                            serverStateModelInfo.gamePort = GameSystem.Instance.UserSettingManager.GameServerPort;
                            serverStateModelInfo.resouseAddress = GameSystem.Instance.UserSettingManager.ResourseServerBaseAddress;
                            serverStateModelInfo.gameNotice = "DebugMode:游戏服务器正在维护中，xxx年月日开放！";
                            serverStateModelInfo.resourceNotice = "DebugMode:资源服务器正在维护中，xxx年月日开放！";
                            serverStateModelInfo.platType = (int)(GameSystem.Instance.ExternalInteractionController.ExternalCaller.CurrentOPPlatformType);
                            // isPass is fixed at 1 here; release mode takes it from the server
                            // JSON.
                            serverStateModelInfo.isPass = 1;
                            ServerStateInfo serverStateInfo = ServerStateInfo.Create(serverStateModelInfo);
                            onComplete(true, serverStateInfo);
                        }
                    }
                    else
                    {
                        // Release mode expects a JSON object that LitJson maps onto
                        // ServerStateModel; a mapping error is caught and reported as failure.
                        ServerStateModel serverStateModelInfo = LitJson.JsonMapper.ToObject<ServerStateModel>(downLoadResult.Text);
                        ServerStateInfo serverStateInfo = ServerStateInfo.Create(serverStateModelInfo);
                        Logger.Log("serverStateInfo json:" + downLoadResult.Text);
                        Logger.Log("ResourceServerAddress:" + serverStateInfo.ResourceServerAddress);
                        Logger.Log("GameServerIP:" + serverStateInfo.GameServerIP);
                        Logger.Log("GameServerPort:" + serverStateInfo.GameServerPort);
                        Logger.Log("isPass: " + serverStateInfo.IsPassAudit);
                        Logger.Log("DownloadAddress: " + serverStateInfo.DownloadAddress);
                        onComplete(true, serverStateInfo);
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(e.Message);
                    onComplete(false, null);
                }
            }
            else
            {
                onComplete(false, null);
            }
        });
    }

    /// <summary>
    /// Clears local assets when no local resource version is stored, or when the stored one is
    /// lower than the app version (for example local 1.0.5 with app 1.1.0). An equal or higher
    /// local version leaves assets alone.
    /// </summary>
    public void CheckIsResetScript()
    {
        //初始化逻辑资源版本
        Version curAppVersion = GameSystem.Instance.UserSettingManager.CurAppVersion;
        Version localVersion = GameSystem.Instance.UserSettingManager.CurrentLocalResourceVersion;

        //获取客户端缓存的资源版本,资源版本初始值 = App版本，第一次进入游戏无资源版本，客户端资源将清空，服务器将同步下载资源
        if (localVersion != null)
        {
            if (localVersion < curAppVersion)
            {
                GameSystem.Instance.ResourseManager.IOService.ClearLocalAsset();
            }
        }
        else
        {
            GameSystem.Instance.ResourseManager.IOService.ClearLocalAsset();
        }
    }
    
    /// <summary>
    /// 检测更新,需要先Update
    /// </summary>
    public void CheckUpdate(Version serverVersion, Action<bool, UpdateMode> onComplete)
    {
        // getUpdateMode never returns None, so None is passed on only when an exception is thrown
        // before a mode is chosen; that case reports (false, None).
        UpdateMode updateMode = UpdateMode.None;
        try
        {
            //初始化逻辑资源版本
            Version curAppVersion = GameSystem.Instance.UserSettingManager.CurAppVersion;
            Version localVersion = GameSystem.Instance.UserSettingManager.CurrentLocalResourceVersion;

            //获取客户端缓存的资源版本,资源版本初始值 = App版本，第一次进入游戏无资源版本，客户端资源将清空，服务器将同步下载资源
            if (localVersion != null)
            {
                //如果本地资源小于试用包版本,这种情况一般重新卸载就可解决
                if (localVersion < curAppVersion)
                {
                    // A local version below the app version means the stored resources are older
                    // than the installed package, so the server is compared with the app version
                    // instead. UpdateNothing and UpdateResourse both clear local assets and become
                    // UpdateResourse, which leads to a full resource download; UpdateApp passes
                    // through unchanged.
                    updateMode = getUpdateMode(serverVersion, curAppVersion);
                    switch (updateMode)
                    {
                        case UpdateMode.None:
                            break;
                        case UpdateMode.UpdateNothing:
                        case UpdateMode.UpdateResourse:
                            //升级前 先清空文件夹 这样Copy时就不会有数据遗漏
                            GameSystem.Instance.ResourseManager.IOService.ClearLocalAsset();
                            updateMode = UpdateMode.UpdateResourse;
                            break;
                        case UpdateMode.UpdateApp:
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Usual case: the stored resource version is at least the app version, so the
                    // server is compared with it directly. For example, local 1.2.3 with server
                    // 1.2.4 gives UpdateResourse.
                    updateMode = getUpdateMode(serverVersion, localVersion);
                }
            }
            else
            {
                // With no stored resource version, the server is compared with the app version,
                // and UpdateNothing is turned into UpdateResourse so a first run goes through the
                // resource update path. Unlike the branch above, nothing is cleared here;
                // CheckIsResetScript clears assets for this case.
                updateMode = getUpdateMode(serverVersion, curAppVersion);
                if (updateMode == UpdateMode.UpdateNothing)
                {
                    updateMode = UpdateMode.UpdateResourse;
                }
            }

            onComplete(true, updateMode);
        }
        catch (Exception e)
        {
            Logger.Log(e.Message);
            onComplete(false, updateMode);
        }
    }

    /// <summary>
    /// Checks run in order and the first match wins. A local version above the server gives
    /// UpdateNothing, even across majors (local 2.0.0, server 1.9.0). Otherwise a different Major
    /// or Minor gives UpdateApp (1.2.3 vs 1.3.0), and a different Build gives UpdateResourse (1.2.3
    /// vs 1.2.5). Equal Major, Minor and Build give UpdateNothing, so a newer server Revision alone
    /// updates nothing.
    /// </summary>
    private UpdateMode getUpdateMode(Version serverVersion, Version localVersion)
    {
        UpdateMode updateMode = UpdateMode.None;
        //如果本地版本大于服务器版本
        if (localVersion > serverVersion)
        {
            updateMode = UpdateMode.UpdateNothing;
        }
        //如果有大版本更新，则提示玩家更新软件
        else if (serverVersion.Major != localVersion.Major)
        {
            updateMode = UpdateMode.UpdateApp;
        }
        //如果有小版本更新，则提示玩家更新软件
        else if (serverVersion.Minor != localVersion.Minor)
        {
            updateMode = UpdateMode.UpdateApp;
        }
        else if (serverVersion.Build != localVersion.Build)
        {
            updateMode = UpdateMode.UpdateResourse;
        }
        else
        {
            updateMode = UpdateMode.UpdateNothing;
        }

        return updateMode;
    }

    /// <summary>
    /// 加载需要更新的资源数据
    /// </summary>
    private void loadUpdateResourseList(Action<string> onLoadServerResourceJson, Action<bool, string, List<ResourseItemInfo>, List<ResourseItemInfo>> onComplete,Action<List<ResourseItemInfo>, List<ResourseItemInfo>> onGetDelayDownloadResItemList)
    {
        //读取服务器资源列表
        loadServerResourceList(onLoadServerResourceJson, (bool isLoadServerResourceListSuccess, string errorText, List<ResourseItemInfo> serverResourceList) =>
        {
            // Three steps run in order, each only after the previous one succeeded: server list,
            // local list, then analysis. A failure in either load reports (false, errorText, null,
            // null), and the delay-download callback is then never called.
            if (isLoadServerResourceListSuccess)
            {
                //解析本地资源列表
                GameSystem.Instance.ResourseManager.LoadLocalResourceList((bool isLoadLocalResourceListSuccess, string loadLocalErrorText, List<ResourseItemInfo> localResourceList) => 
                {
                    if (isLoadLocalResourceListSuccess)
                    {
                        // analyzUpdateResourceList calls the delay-download callback before the
                        // final-list callback, so delay information is handled before onComplete
                        // sees the lists.
                        analyzUpdateResourceList(localResourceList, serverResourceList, 
                            (List<ResourseItemInfo> needUpdateResItemList,List<ResourseItemInfo> finalResItemList)=> 
                            {
                                onComplete(true, string.Empty, needUpdateResItemList, finalResItemList);
                            },
                            (List<ResourseItemInfo> duoqiResList,List<ResourseItemInfo> defenseResList)=> 
                            {
                                onGetDelayDownloadResItemList(duoqiResList, defenseResList);
                            });
                    }
                    else
                    {
                        onComplete(false, loadLocalErrorText, null, null);
                    }
                });
            }
            else
            {
                onComplete(false, errorText, null, null);
            }
        });
    }

    /// <summary>
    /// Merges the server list into the local one in place; finalResItemList is the same list object
    /// as localResourceList, so the caller's local list changes too. A server item outside
    /// StreamingAssets replaces its local match unless IsSame reports a match, and joins the
    /// download list unless it is a delay-download scene item. StreamingAssets items are never
    /// downloaded and are added only when no local match exists.
    /// </summary>
    private void analyzUpdateResourceList(List<ResourseItemInfo> localResourceList, List<ResourseItemInfo> serverResourceList, Action<List<ResourseItemInfo>, List<ResourseItemInfo>> onGetFinalResItemList, Action<List<ResourseItemInfo>, List<ResourseItemInfo>> onGetDelayDownloadResItemList)
    {
        List<ResourseItemInfo> updateList = new List<ResourseItemInfo>();
        List<ResourseItemInfo> finalResItemList = localResourceList;

        List<ResourseItemInfo> duoqiResList = new List<ResourseItemInfo>();
        List<ResourseItemInfo> defenseResList = new List<ResourseItemInfo>();
        //遍历服务器要更新的列表，分析
        for (int i = 0; i < serverResourceList.Count; i++)
        {
            ResourseItemInfo serverResourceItem = serverResourceList[i];
            // The "StreamingAssets/" prefix test is case-sensitive.
            if (!serverResourceItem.ResoursePath.StartsWith("StreamingAssets/"))
            {
                //如果是依赖资源
                if (serverResourceItem.IsDependence)
                {
                    // Dependence items are matched by path: first as given, then with
                    // "StreamingAssets/" in front. So a local entry for "StreamingAssets/x" is
                    // replaced by a server entry for "x".
                    ResourseItemInfo localResourceItem = finalResItemList.Find(p => p.ResoursePath == serverResourceItem.ResoursePath);
                    if (localResourceItem == null)
                    {
                        localResourceItem = finalResItemList.Find(p => p.ResoursePath == "StreamingAssets/" + serverResourceItem.ResoursePath);
                    }

                    if (!serverResourceItem.IsSame(localResourceItem))
                    {
                        if (localResourceItem != null)
                        {
                            // Removing before adding keeps one entry per matched resource; the
                            // server item ends up at the end of the list.
                            finalResItemList.Remove(localResourceItem);
                        }
                        finalResItemList.Add(serverResourceItem);
                        updateList.Add(serverResourceItem);
                    }
                }
                else
                {
                    bool isDelayDownload = false;
                    // Both sides are lowercased, so "Assets/SCENESDuoqi/a" matches, while a path
                    // that starts with "ScenesDuoqi/" has no leading slash before the folder name
                    // and doesn't.
                    if (serverResourceItem.ResoursePath.ToLower().Contains("/ScenesDuoqi/".ToLower()))
                    {
                        isDelayDownload = true;
                        // Scene items go into the delay lists whether or not they changed, so
                        // those lists cover every such server item.
                        duoqiResList.Add(serverResourceItem);
                    }
                    else if (serverResourceItem.ResoursePath.ToLower().Contains("/ScenesDefense/".ToLower()))
                    {
                        isDelayDownload = true;
                        defenseResList.Add(serverResourceItem);
                    }
                    // Non-dependence items are matched by ResourceID rather than by path.
                    ResourseItemInfo localResourceItem = finalResItemList.Find(p => p.ResourceID == serverResourceItem.ResourceID);
                    if (!serverResourceItem.IsSame(localResourceItem))
                    {
                        if (localResourceItem != null)
                        {
                            finalResItemList.Remove(localResourceItem);
                        }
                        finalResItemList.Add(serverResourceItem);
                        // Changed delay-download items still enter the final list, so the saved
                        // list records them even though this run doesn't download them.
                        if (!isDelayDownload)
                        {
                            updateList.Add(serverResourceItem);
                        }
                    }
                }
            }
            else
            {//如果服务器资源是StreamingAssets资源，不支持这样更新，已忽略更新
                // StreamingAssets items are only registered here: an existing local match, found
                // by path or by ID, is left as it is.
                if (serverResourceItem.IsDependence)
                {
                    ResourseItemInfo localResourceItem = finalResItemList.Find(p => p.ResoursePath == serverResourceItem.ResoursePath);
                    if (localResourceItem == null)
                    {
                        localResourceItem = finalResItemList.Find(p => p.ResoursePath == "StreamingAssets/" + serverResourceItem.ResoursePath);
                    }
                    if(localResourceItem==null)
                    {
                        finalResItemList.Add(serverResourceItem);
                    }
                }
                else
                {
                    ResourseItemInfo localResourceItem = finalResItemList.Find(p => p.ResourceID == serverResourceItem.ResourceID);
                    if (localResourceItem == null)
                    {
                        finalResItemList.Add(serverResourceItem);
                    }
                }

                Logger.Log("服务器资源是StreamingAssets资源，不支持这样更新，已忽略更新,但是本地资源列表已添加：" + serverResourceItem.ResoursePath);
            }
        }

        // Reported before deduplication and before the final-list callback, so UpdateGame saves
        // delay information first.
        onGetDelayDownloadResItemList(duoqiResList, defenseResList);
        // Drops items that ResourseItemInfoEqualityComparer treats as equal, keeping the first of
        // each, so a repeated entry is downloaded once.
        updateList = updateList.Distinct(new ResourseItemInfoEqualityComparer()).ToList();
        // Runs after the merge because server items may now sit under unprefixed paths that
        // sub-asset references still point to with "StreamingAssets/".
        RepairFinalResList(finalResItemList);

        onGetFinalResItemList(updateList, finalResItemList);
    }

    /// <summary>
    /// 修正FinalRes列表中的依赖项
    /// </summary>
    /// <param name="finalResList"></param>
    public void RepairFinalResList(List<ResourseItemInfo> finalResList)
    {
        // For each non-dependence item, a sub-asset path that has no exact match and starts with
        // "StreamingAssets/" is rewritten without the prefix when an entry exists there. For
        // example, "StreamingAssets/ui/common" becomes "ui/common". Paths that already match, or
        // that have no unprefixed match, stay as they are, and the item's SubAssets list is edited
        // in place.
        for (int i = 0; i < finalResList.Count; i++)
        {
            ResourseItemInfo item = finalResList[i];
            if (!item.IsDependence)
            {
                for (int j = 0; j < item.SubAssets.Count; j++)
                {
                    string subItemPath = item.SubAssets[j];
                    ResourseItemInfo subResItem = finalResList.Find(p => p.ResoursePath == subItemPath);
                    if (subResItem == null)
                    {
                        if (subItemPath.StartsWith("StreamingAssets/"))
                        {
                            subItemPath = subItemPath.Replace("StreamingAssets/", string.Empty);
                            subResItem = finalResList.Find(p => p.ResoursePath == subItemPath);
                            if (subResItem != null)
                            {
                                item.SubAssets[j] = subItemPath;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 从服务器上加载资源表
    /// </summary>
    /// <param name="onComplete"></param>
    private void loadServerResourceList(Action<string> onLoadServerResourceJson, Action<bool, string, List<ResourseItemInfo>> onComplete)
    {
        // The list URL is the resource server base address plus the platform folder, the same base
        // as the debug status page.
        string serverResourceListUrl = GameSystem.Instance.UserSettingManager.ResourseServerBaseAddress + GameSystem.Instance.CommonService.PlatformString + "/ResourseManager/Config/ResourseListInfo.json";
        Logger.Log("loadServerResourceList:" + serverResourceListUrl);

        GameSystem.Instance.ResourseManager.WWWService.LoadUTF8String(serverResourceListUrl, (LoadStringResult result) =>
        {
            if (result.IsSuccess)
            {
                try
                {
                    string serverResourceJson = result.Text;

                    List<ResourseItemInfo> serverResourceItemList = GameSystem.Instance.ResourseManager.GetResourseItemList(serverResourceJson);
                    // The raw JSON is handed out before onComplete, so UpdateGame has it captured
                    // by the time the merged list is written. A parse error in GetResourseItemList
                    // skips both calls and reports the exception message.
                    onLoadServerResourceJson(serverResourceJson);
                    onComplete(true, string.Empty, serverResourceItemList);
                }
                catch (Exception e)
                {
                    onComplete(false, e.Message, null);
                }
            }
            else
            {
                onComplete(false, result.ErrorText, null);
            }
        });
    }

    /// <summary>
    /// True from the start of UpdateGame until just before it reports completion; each onComplete
    /// call in UpdateGame is preceded by resetting this flag.
    /// </summary>
    private bool _isUpdatingResource = false;
    public bool IsUpdatingResource
    {
        get
        {
            return _isUpdatingResource;
        }
    }

    /// <summary>
    /// 更新资源
    /// </summary>
    public void UpdateGame(Action<float,Action> onCheckUserNetInfomation, Action<float, float> onProgress, Action<bool,bool, string> onComplete)
    {
        // Set before any loading, so callers reading IsUpdatingResource see the run at once.
        _isUpdatingResource = true;
        string serverResourceJsonString = string.Empty;
        loadUpdateResourseList((serverResourceJson)=> 
        {
            // Captured here and passed to resetResourceJsonInfo after all downloads succeed.
            serverResourceJsonString = serverResourceJson;
        }, (isSuccess,errorText, needUpdateResItemList, finalResItemList) =>
        {
            if (isSuccess)
            {
                try
                {
                    // Total length of the download list, for example 600 for items of 100, 200 and
                    // 300; only changed, non-delay items count.
                    float totalLength = needUpdateResItemList.Select(p => p.ResourceLength).Sum();
                    // Downloading starts only when the handler calls the continuation it receives
                    // together with the total, so a handler that never calls it stops the update
                    // there and the flag stays true.
                    onCheckUserNetInfomation(totalLength, () =>
                    {
                        //更新资源文件
                        UpdateResourse(needUpdateResItemList, 0, (bool isItemSuc, ResourseItemInfo resItem) =>
                        {
                            Logger.Log("update resItem complate:" + resItem.ResourseRelativePath + "  " + isItemSuc);
                        }, (float downloadedLength) =>
                        {
                            onProgress(downloadedLength, totalLength);
                        }, (bool isUpdateSuccess, string updateErrorText) =>
                        {
                            Logger.Log("是否更新成功:" + isUpdateSuccess);
                            Logger.Log("升级错误提示:" + updateErrorText);
                            // The merged list is written and the stored version advanced only
                            // after every download succeeded. A failed run keeps the old list and
                            // version, while files saved for earlier items stay on disk.
                            if (isUpdateSuccess)
                            {
                                //重新覆盖文件资源列表
                                resetResourceJsonInfo(serverResourceJsonString, finalResItemList);
                                GameSystem.Instance.UIController.UILoadingController.ShowVersionInfo();

                                string platformString = string.Empty;

                                // Maps the running platform to the ResourceName to look for in the
                                // download list: Android gives "Android", iPhone gives "IPhone",
                                // Windows and macOS players and editors give "PC", and any other
                                // platform uses its enum name.
                                switch (Application.platform)
                                {
                                    case RuntimePlatform.Android:
                                        platformString = "Android";
                                        break;
                                    case RuntimePlatform.IPhonePlayer:
                                        platformString = "IPhone";
                                        break;
                                    case RuntimePlatform.WindowsPlayer:
                                    case RuntimePlatform.WindowsEditor:
                                    case RuntimePlatform.OSXEditor:
                                    case RuntimePlatform.OSXPlayer:
                                        platformString = "PC";
                                        break;
                                    default:
                                        platformString = Application.platform.ToString();
                                        break;
                                }

                                ResourseItemInfo platformResItem = needUpdateResItemList.Find(p => p.ResourceName == platformString);
                                // True when an item with that platform name was among the items
                                // downloaded in this run.
                                bool isUpdatePlatformExe = platformResItem != null;
                                _isUpdatingResource = false;
                                onComplete(true, isUpdatePlatformExe, string.Empty);
                            }
                            else
                            {
                                _isUpdatingResource = false;
                                onComplete(false,false, updateErrorText);
                            }
                        });


                    });
                }
                catch(Exception e)
                {
                    // Catches only exceptions thrown synchronously inside the try, such as from
                    // the size sum or the handler call; exceptions in callbacks that run after
                    // this method returns don't reach it.
                    _isUpdatingResource = false;
                    onComplete(false, false, e.Message); 
                }
            }
            else
            {
                _isUpdatingResource = false;
                onComplete(false,false, errorText);
            }
        },(List<ResourseItemInfo> duoqiResList, List<ResourseItemInfo> defenseResList)=> 
        {
            // Runs before the download-list callback, so delay-download lists are saved as soon as
            // the server list is analysed, even if the downloads later fail. Reading the property
            // loads or creates the manager if that hasn't happened yet.
            DelayDownloadResourceManager.UpdateDelayDownloadResList(duoqiResList, defenseResList);
            //保存资源信息
            //md5键对列表已经包含了更新过的值，替换本地即可
            saveDelayDownloadResourceManager(DelayDownloadResourceManager);
        });
    }

    /// <summary>
    /// 更新Resourse资源 
    /// </summary>
    /// <param name="onComplete">更新完成事件（IsSuccess,ErrorText）</param>
    /// <param name="onProgress">已下载的累计长度</param>
    public void UpdateResourse(List<ResourseItemInfo> updateResourseItemList, int curUpdateIndex,Action<bool, ResourseItemInfo> onResItemUpdateComplate, Action<float> onProgress, Action<bool, string> onComplete)
    {
        // Downloads items one at a time by recursion: each success starts index + 1, the first
        // failure stops the chain and reports its error, and running past the end reports success,
        // so an empty list succeeds at once.
        if (curUpdateIndex < updateResourseItemList.Count)
        {
            ResourseItemInfo curItem = updateResourseItemList[curUpdateIndex];
            updateResourse(curItem, (bool isSuccess, string errorText) => {
                if (isSuccess)
                {
                    // Reports the total length of items 0 to curUpdateIndex; with lengths 100, 200
                    // and 300, finishing index 1 reports 300.
                    float progress = updateResourseItemList.Take(curUpdateIndex + 1).Select(p=>p.ResourceLength).Sum();
                    onProgress(progress);
                    Extensions.Execute(onResItemUpdateComplate, true, curItem);
                    UpdateResourse(updateResourseItemList,curUpdateIndex + 1, onResItemUpdateComplate,onProgress,onComplete);
                }
                else
                {
                    Extensions.Execute(onResItemUpdateComplate, false, curItem);
                    onComplete(false, errorText);
                }
            }, (float progress) =>
            {
                // Partial progress is the length of all earlier items plus the current item's
                // length times its fraction; with the same lengths, index 1 at 0.5 gives 100 + 100
                // = 200.
                float progressValue = 0;
                if (curUpdateIndex > 0)
                {
                    progressValue += updateResourseItemList.Take(curUpdateIndex).Select(p => p.ResourceLength).Sum();
                }
                progressValue += updateResourseItemList[curUpdateIndex].ResourceLength * progress;
                onProgress(progressValue);
            });
        }
        else
        {
            onComplete(true, string.Empty);
        }
    }

    /// <summary>
    /// 下载资源
    /// </summary>
    /// <param name="onComplete"></param>
    private void updateResourse(ResourseItemInfo resourceItem, Action<bool, string> onComplete, Action<float> onProgress)
    {
        Logger.Log("updateResourse:" + resourceItem.ResourseWebPath);

        // The file changes only after the download reports success: an existing local copy is
        // removed, then the new bytes are saved under the relative path. A failed download leaves
        // the old file untouched.
        GameSystem.Instance.ResourseManager.WWWService.LoadBytes(resourceItem.ResourseWebPath, (LoadBytesResult result) =>
        {
            if (result.IsSuccess)
            {
                try
                {
                    //删除资源
                    if (resourceItem.IsLocalExist())
                    {
                        GameSystem.Instance.ResourseManager.IOService.RemovePersistentFile(resourceItem.ResourseRelativePath);
                    }
                    GameSystem.Instance.ResourseManager.IOService.SavePersistentFile(resourceItem.ResourseRelativePath, result.Bytes);
                    onComplete(true, string.Empty);
                }
                catch(Exception ex)
                {
                    Logger.Log(ex.Message);
                    onComplete(false, ex.Message);
                    Debug.LogError("UpdateFalse");
                }
            }
            else
            {
                onComplete(false, result.ErrorText);
            }
        }, (float progress) =>
        {
            onProgress(progress);
        });
    }


    /// <summary>
    /// 更新Json信息
    /// </summary>
    private void resetResourceJsonInfo(string serverResourceJson, List<ResourseItemInfo> finalResItemList)
    {
        // Rebuilds the local list file from the merged items: dependence items go into
        // DependenceResourceItemList, and all others go into ResourceItemList with their sub-asset
        // paths adjusted.
        string savedRelativeFilePath = "ResourseManager/Config/ResourseListInfo.json";
        ResourseListInfo saveInfo = new ResourseListInfo();
        foreach (ResourseItemInfo item in finalResItemList)
        {
            ResourceItem localResourceItem = new ResourceItem()
            {
                ID = item.ResourceID,
                LastWriteTime = item.LastWriteTime,
                Length = item.ResourceLength,
                MD5 = item.MD5,
                Path = item.ResoursePath,
                ResourceName = item.ResourceName,
                SubAsset = item.SubAssets,
            };

            if (item.IsDependence)
            {
                saveInfo.DependenceResourceItemList.Add(localResourceItem);
            }
            else
            {
                //修正不支持流资源不支持本地化问题，需要改为远程路径
                for (int j = 0; j < localResourceItem.SubAsset.Count; j++)
                {
                    // Reverses RepairFinalResList for saving. A sub-asset with no exact entry gets
                    // the "StreamingAssets/" prefix when an entry exists under that path, so
                    // "ui/common" becomes "StreamingAssets/ui/common". If neither path exists, the
                    // path is kept and an error is logged.
                    string subItem = localResourceItem.SubAsset[j];
                    ResourseItemInfo subItemInfo = finalResItemList.Find(p => p.ResoursePath == subItem);
                    if (subItemInfo == null)
                    {
                        string streamAssetSubItem = "StreamingAssets/" + subItem;
                        subItemInfo = finalResItemList.Find(p => p.ResoursePath == streamAssetSubItem);
                        if (subItemInfo != null)
                        {
                            localResourceItem.SubAsset[j] = streamAssetSubItem;
                        }
                        else
                        {
                            Logger.LogError("更新时，subItem地址变更失败：" + subItem);
                        }
                    }
                }

                saveInfo.ResourceItemList.Add(localResourceItem);
            }
        }
        string saveJsonText = SerializeUtil.JsonSerialize(saveInfo);
        // The list file is written before the server version is saved, so the version advances
        // only after the write returns without an exception.
        GameSystem.Instance.ResourseManager.IOService.WriteAllTextToPersistentFile(savedRelativeFilePath, saveJsonText);

        //版本升级
        GameSystem.Instance.UserSettingManager.SaveCurrentServerVersionInfo();
    }

    /// <summary>
    /// 更新模式
    /// </summary>
    public enum UpdateMode
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 不更新
        /// </summary>
        UpdateNothing = 0x01,
        /// <summary>
        /// 更新资源
        /// </summary>
        UpdateResourse = 0x02,
        /// <summary>
        /// 更新App
        /// </summary>
        UpdateApp = 0x03,
    }
}
