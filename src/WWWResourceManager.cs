/*
 * Loads asset bundles from disk a few at a time and delivers each requested bundle's main asset
 * through callbacks. Each request is first resolved against the catalog returned by GameSystem's
 * ResourseManager through LoadLocalResourceList. It is then registered in _loadingResourseItemList
 * along with its sub-asset items, and non-dependence requests also get an entry in the FIFO
 * _waitLoadTask. loadResourceFromDisk keeps up to MaxIOLoadingCount bundles Loading and reports
 * batch progress; each finished bundle goes through onResourseItemLoadFromDiskComplate to
 * updateCurrentLoadingTaskList, which fires queued callbacks from the front and raises the batch
 * completion set by BeginLoadResource. The unload methods release a sub-asset only while a single
 * tracked item still lists it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WWWResourceManager
{
    #region 资源名称
    /// <summary>
    /// Resource-name keys; lookups such as GetResourseItemByName and LoadResource(string, ...)
    /// compare a name like these with ResourceName.
    /// </summary>
    internal const string ResourceNameBattleController = "BattleController";
    internal const string ResourceNameUIGameBattleHub = "UIGameBattleHub";
    internal const string ResourceNameSceneCangkuKey = "LobbySceneName";
    internal const string ResourceNameUILobby = "UILobby";
    internal const string ResourceNameAudioSoursePref = "AudioSoursePref2";
    internal const string ResourceNameWudiEffect = "fuhuo";
    internal const string ResourceNameN2OEffect = "yidongjiasu";
    internal const string ResourceNameBloodMessageFrontAmor = "BloodMessageFrontAmor";
    internal const string ResourceNameBloodMessageSideAmor = "BloodMessageSideAmor";
    internal const string ResourceNameBloodMessageBackAmor = "BloodMessageBackAmor";
    internal const string ResourceNameBloodMessageBaoji = "BloodMessageBaoji";
    internal const string ResourceNameBloodMessageAdd = "BloodMessageAdd";
    internal const string ResourceNameBloodMessageOffset = "BloodMessageOffset";
    #endregion
    /// <summary>
    /// Batch progress handler set by BeginLoadResource; it receives the finished fraction and the
    /// next item still able to start loading, and is cleared once the batch completes.
    /// </summary>
    private Action<float, ResourseItemInfo> _onTotalProgress;
    /// <summary>
    /// Batch completion handler; invoked with true once every tracked item is Loaded, then cleared
    /// together with _onTotalProgress so it fires once.
    /// </summary>
    private Action<bool> _onTotalComplete;
    /// <summary>
    /// Cap on concurrent bundle reads, shared by all instances: loadResourceFromDisk starts nothing
    /// new while this many tracked items are Loading.
    /// </summary>
    internal static int MaxIOLoadingCount = 5;
    /// <summary>
    /// Gates prepareWaitLoadingItemList; false by default, so queued entries are not re-registered
    /// unless a caller turns it on.
    /// </summary>
    private bool _isAllowPrepareWaitLoadingItemList=false;

    #region 成员
    /// <summary>
    /// Every bundle this manager tracks, requested items and their sub-assets alike, matched by
    /// ResoursePath; the load state lives on each item.
    /// </summary>
    public List<ResourseItemInfo> _loadingResourseItemList = new List<ResourseItemInfo>();
    /// <summary>
    /// FIFO of pending callbacks, one entry per non-dependence request;
    /// updateCurrentLoadingTaskList drains it from the front only, so an unfinished item holds back
    /// callbacks for later entries that already finished.
    /// </summary>
    private List<WaitLoadItem> _waitLoadTask = new List<WaitLoadItem>();
    #endregion
    /// <summary>
    /// Pending request: the bundle path plus the callbacks to run when updateCurrentLoadingTaskList
    /// reaches this entry.
    /// </summary>
    public class WaitLoadItem
    {
        public string ResourcePath;
        public Action<float> OnProgress;
        public Action<bool, UnityEngine.Object> OnComplete;

        public WaitLoadItem() { }

        public WaitLoadItem(string resourcePath, Action<float> onProgress, Action<bool, UnityEngine.Object> onComplete)
        {
            ResourcePath = resourcePath;
            OnProgress = onProgress;
            OnComplete = onComplete;
        }
    }

    #region 获取接口
    /// <summary>
    /// 根据资源名称获取
    /// </summary>
    public ResourseItemInfo GetResourseItemByName(string resourceName)
    {
        ResourseItemInfo returnValue = null;
        if (this._loadingResourseItemList != null)
        {
            // Searches only tracked items, not the catalog, so it returns null for a name not yet
            // registered and for a null or empty name.
            returnValue = this._loadingResourseItemList.Find(p => p.ResourceName == resourceName && !string.IsNullOrEmpty(resourceName));
        }
        return returnValue;
    }

    /// <summary>
    /// 根据资源ID获取
    /// </summary>
    public void GetResourseItemByID(string resourceID, Action<ResourseItemInfo> onComplate)
    {
        // Answers at once for a tracked item; otherwise loads it by ID and searches again in the
        // load callback, which yields null if the ID is not in the catalog. If the tracked list is
        // null, onComplate is not called.
        if (this._loadingResourseItemList != null)
        {
            ResourseItemInfo returnValue = this._loadingResourseItemList.Find(p => p.ResourceID == resourceID && !string.IsNullOrEmpty(resourceID));
            if (returnValue == null)
            {
                this.LoadResourceByID(resourceID, null, (isSuc, obj) =>
                {
                    returnValue = this._loadingResourseItemList.Find(p => p.ResourceID == resourceID && !string.IsNullOrEmpty(resourceID));
                    onComplate.Execute(returnValue);
                }
                );
            }
            else
            {
                onComplate.Execute(returnValue);
            }
        }
    }
    #endregion

    #region 管理资源
    public void Reset()
    {
        // Unloads everything, then starts a fresh tracked list and drops the batch handlers;
        // entries already in _waitLoadTask are left in place.
        this.UnloadResource();
        this._loadingResourseItemList = new List<ResourseItemInfo>();
        this._onTotalComplete = null;
        this._onTotalProgress = null;
    }

    public void ClearWaitLoadTask()
    {
        // Drops every pending request; their OnComplete callbacks will not run.
        this._waitLoadTask.Clear();
        this._waitLoadTask = new List<WaitLoadItem>();
    }

    /// <summary>
    /// Returns false for null, for a path that is tracked but not yet Loaded, and for a path
    /// already queued; true otherwise, including for an untracked path or one already Loaded.
    /// </summary>
    public bool CheckIsCanWaitLoading(ResourseItemInfo resItem)
    {
        bool returnValue = true;
        if (resItem != null)
        {
            if (returnValue)
            {
                ResourseItemInfo existItem = this._loadingResourseItemList.Find(p => p.ResoursePath == resItem.ResoursePath);
                if ((existItem != null) && (existItem.CurAssetLoadState != AssetLoadState.Loaded))
                {
                    returnValue = false;
                }
            }
            if (returnValue)
            {
                var curTask = this._waitLoadTask.Find(p => p.ResourcePath == resItem.ResoursePath);
                if (curTask != null)
                {
                    returnValue = false;
                }
            }
        }
        else
        {
            returnValue = false;
        }
        return returnValue;
    }

    public void BeginLoadResource(List<ResourseItemInfo> resourseItemList, Action<float, ResourseItemInfo> onProgress, Action<bool> onComplete)
    {

        // Registers each item without per-item callbacks, replaces any earlier batch handlers,
        // then starts the disk loader.
        for (int i = 0; i < resourseItemList.Count; i++)
        {
            this.addResourseLoadingQueue(resourseItemList[i], null, null);
        }

        this._onTotalProgress = onProgress;
        this._onTotalComplete = onComplete;

        this.loadResourceFromDisk();
    }

    private void addResourseLoadingQueue(ResourseItemInfo resItemInfo, Action<float> onProgress, Action<bool> onComplete)
    {
        // Dependence items get no queue entry: they load only as sub-assets of another item and
        // are marked Loaded directly on completion, so they never hold back the callback queue.
        if (!resItemInfo.IsDependence)
        {
            // The wrapper discards the loaded object, so callers of this method see only the
            // success flag.
            WaitLoadItem newItem = new WaitLoadItem(
                resItemInfo.ResoursePath,
                onProgress,
                (isSuc, obj) =>
                {
                    onComplete.Execute(isSuc);
                }
            );
            // Appended even when the path is already tracked; this is how a second request for an
            // in-flight item waits on the same load.
            this._waitLoadTask.Add(newItem);
        }

        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorInfo, resourseItemInfoList) =>
        {
            // Registration happens once per path; a repeat request leaves the existing item and
            // its sub-asset links untouched.
            var existItem = this._loadingResourseItemList.Find(p => p.ResoursePath == resItemInfo.ResoursePath);
            if (existItem == null)
            {
                this._loadingResourseItemList.Add(resItemInfo);

                // Links are rebuilt from SubAssets so they point at the tracked instances.
                resItemInfo.ClearSubResItemInfo();

                for (int i = 0; i < resItemInfo.SubAssets.Count; i++)
                {
                    string subAssetResourcePath = resItemInfo.SubAssets[i];
                    // Prefers the tracked instance so parents sharing a sub-asset share one item
                    // and one load; otherwise the catalog entry is used and starts being tracked.
                    var subAssetItem = this._loadingResourseItemList.Find(p => p.ResoursePath == subAssetResourcePath);
                    if (subAssetItem == null)
                    {
                        subAssetItem = resourseItemInfoList.Find(p => p.ResoursePath == subAssetResourcePath);

                        if (subAssetItem != null)
                        {
                            this._loadingResourseItemList.Add(subAssetItem);
                        }
                    }

                    if (subAssetItem == null)
                    {
                        // The parent stays registered and loads without this link.
                        Logger.LogError("没找到资源:" + subAssetResourcePath);
                    }
                    else
                    {
                        resItemInfo.AddSubResItemInfo(subAssetItem);
                    }
                }
            }
        });
    }

    public bool IsAllowPrepareWaitLoadingItemList
    {
        get
        {
            return _isAllowPrepareWaitLoadingItemList;
        }
        set
        {
            _isAllowPrepareWaitLoadingItemList = value;
        }
    }

    private void prepareWaitLoadingItemList()
    {
        // Re-registers queued requests whose path is no longer tracked, such as after Reset
        // replaced the list, by looking each up in the catalog; each re-registration appends
        // another queue entry whose callback only logs.
        if (this.IsAllowPrepareWaitLoadingItemList)
        {
            GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorInfo, resourseItemInfoList) =>
            {
                for (int i = 0; i < this._waitLoadTask.Count; i++)
                {
                    var waitItem = this._waitLoadTask[i];
                    var waitLoadCurItem = this._loadingResourseItemList.Find(p => p.ResoursePath == waitItem.ResourcePath);
                    if (waitLoadCurItem == null)
                    {
                        var curItem = resourseItemInfoList.Find(p => p.ResoursePath == waitItem.ResourcePath);
                        if (curItem != null)
                        {
                            this.addResourseLoadingQueue(curItem, null, (isLoadSuccess) =>
                            {
                                Logger.Log("prepareWaitLoadingItem：" + curItem.ResoursePath);
                            });
                        }
                    }
                }
            });
        }
    }

    private void loadResourceFromDisk()
    {
        // Each call starts at most one bundle and then calls itself, so starts chain until the cap
        // is reached or no item is ready; every completion calls it again to refill its slot.
        this.prepareWaitLoadingItemList();

        // Example: with MaxIOLoadingCount 5 and five items Loading, the call returns here and the
        // next completion restarts the chain.
        int loadingCount = this._loadingResourseItemList.CountEx(p => p.CurAssetLoadState == AssetLoadState.Loading);
        if (loadingCount >= WWWResourceManager.MaxIOLoadingCount)
        {
            return;
        }

        GameSystem.Instance.ResourseManager.LoadLocalResourceList((suc, err, resourseItemInfoList) =>
        {
            // IsCanBeginLoadFromDisk decides eligibility; when no item qualifies the chain stops
            // here.
            var curResourceItemInfo = this._loadingResourseItemList.Find((p) => p.IsCanBeginLoadFromDisk());
            if (curResourceItemInfo != null)
            {
                // Marked before the request so the recursive call below counts it toward the cap.
                curResourceItemInfo.CurAssetLoadState = AssetLoadState.Loading;


                GameSystem.Instance.ResourseManager.WWWService.LoadAssetBundle(curResourceItemInfo, (isSuccess, errorInfo, assetBundle) =>
                {

                    if (isSuccess)
                    {
                        // Success and failure share one completion path; a failure passes a null
                        // bundle, which updateCurrentLoadingTaskList later turns into a false
                        // callback.
                        this.onResourseItemLoadFromDiskComplate(curResourceItemInfo, assetBundle);

                    }
                    else
                    {
                        Logger.LogError("加载资源失败：" + curResourceItemInfo.ResoursePath + "  " + errorInfo);
                        this.onResourseItemLoadFromDiskComplate(curResourceItemInfo, null);
                    }
                    if (this._onTotalProgress != null)
                    {
                        // Fraction of distinct bundle paths that have finished. Example: A listing
                        // X and Y, all three tracked, with two finished gives 2 / 3, about 0.67.
                        // Failed loads count as finished because they also reach
                        // LoadSuccessWaitCallback or Loaded.
                        var progress = this._loadingResourseItemList
                            .CountEx(p => p.CurAssetLoadState == AssetLoadState.Loaded || p.CurAssetLoadState == AssetLoadState.LoadSuccessWaitCallback) / this.getAssetCount();

                        var curAssetItemInfo = this._loadingResourseItemList.Find((p) => p.IsCanBeginLoadFromDisk());
                        this._onTotalProgress.Execute(progress, curAssetItemInfo);
                    }
                    // Refills the slot this load just freed.
                    this.loadResourceFromDisk();
                });
                // Starts the next eligible item right away, without waiting for this one.
                this.loadResourceFromDisk();
            }
        });
    }

    /// <summary>
    /// 获取资源包总个数,有过重复的资源要区分
    /// </summary>
    /// <returns></returns>
    private float getAssetCount()
    {
        // Counts distinct paths across tracked items and all their SubAssets, so a sub-asset
        // shared by several items, or also tracked itself, counts once; a listed sub-asset missing
        // from the catalog still counts.
        float returnValue = 0;

        List<string> pathList = this._loadingResourseItemList.Select(p => p.ResoursePath).ToList();

        for (int i = 0; i < this._loadingResourseItemList.Count; i++)
        {
            var curItem = this._loadingResourseItemList[i];
            for (int j = 0; j < curItem.SubAssets.Count; j++)
            {
                string subAssetPath = curItem.SubAssets[j];
                pathList.Add(subAssetPath);
            }
        }

        returnValue = pathList.Distinct().Count();
        return returnValue;
    }

    private void onResourseItemLoadFromDiskComplate(ResourseItemInfo resItemInfo, AssetBundle assetBundle)
    {
        // Dependences go straight to Loaded because no queue entry waits on them; requested items
        // stop at LoadSuccessWaitCallback until updateCurrentLoadingTaskList has run their
        // callbacks in queue order.
        if (resItemInfo.IsDependence)
        {
            resItemInfo.AssetBundle = assetBundle;
            resItemInfo.CurAssetLoadState = AssetLoadState.Loaded;
        }
        else
        {
            resItemInfo.AssetBundle = assetBundle;
            resItemInfo.CurAssetLoadState = AssetLoadState.LoadSuccessWaitCallback;
        }

        this.updateCurrentLoadingTaskList();
    }


    private void updateCurrentLoadingTaskList()
    {
        // Walks from the front to the first entry whose item has not finished, then fires and
        // removes every entry before it; when the last entry has finished too, i is bumped past it
        // so all fire. Example: [A done, B loading, C done] fires only A, and C waits for B; [A
        // done, B done] reaches B at i 1, bumps to 2 and fires both.
        for (int i = 0; i < this._waitLoadTask.Count; i++)
        {
            var curWaitloadItem = this._waitLoadTask[i];
            var curItem = this._loadingResourseItemList.Find(p => p.ResoursePath == curWaitloadItem.ResourcePath && (p.CurAssetLoadState == AssetLoadState.Loaded || p.CurAssetLoadState == AssetLoadState.LoadSuccessWaitCallback));
            if (curItem == null || (curItem != null && i + 1 == this._waitLoadTask.Count))
            {
                if (curItem != null && i + 1 == this._waitLoadTask.Count)
                {
                    i++;
                }

                //表示资源已经加载了
                for (int j = 0; j < i; j++)
                {
                    // Always takes the head because each pass removes it, so j only counts how
                    // many entries to pop.
                    var task = this._waitLoadTask[0];
                    var item = this._loadingResourseItemList.Find(p => p.ResoursePath == task.ResourcePath);
                    // A requested item becomes Loaded only here, once its callback has been
                    // delivered.
                    item.CurAssetLoadState = AssetLoadState.Loaded;
                    if (item.AssetBundle != null)
                    {
                        // A null bundle means the disk load failed.
                        task.OnComplete.Execute(true, item.AssetBundle.mainAsset);
                    }
                    else
                    {
                        task.OnComplete.Execute(false, null);
                    }
                    this._waitLoadTask.Remove(task);
                }
                break;
            }
        }

        // Fires only when no tracked item is short of Loaded, including items not added by
        // BeginLoadResource; the handlers are then cleared.
        if (this._loadingResourseItemList.FindAll(p => p != null && p.CurAssetLoadState != AssetLoadState.Loaded).Count == 0)
        {
            if (this._onTotalComplete != null)
            {
                this._onTotalComplete(true);
                this._onTotalComplete = null;
                this._onTotalProgress = null;
            }
        }
    }

    public void LoadResourceListByID(List<string> resourceIDList, Action onComplete, bool isAutoUnloadFalse = true)
    {
        // Loads the IDs one after another: each next load starts from the previous callback
        // whatever its result, and onComplete runs after the last. An empty list calls onComplete
        // at once. Example: [a, b] loads a, then b at index 1, then reaches index 2 and completes.
        this.loadResourceByID(resourceIDList, 0, onComplete, isAutoUnloadFalse);
    }

    private void loadResourceByID(List<string> resourceIDList, int curIndex, Action onComplete, bool isAutoUnloadFalse = true)
    {
        if (resourceIDList.Count > curIndex)
        {
            this.LoadResourceByID(resourceIDList[curIndex], null, (isSuc, obj) =>
            {
                curIndex++;
                this.loadResourceByID(resourceIDList, curIndex, onComplete, isAutoUnloadFalse);
            }, isAutoUnloadFalse);
        }
        else
        {
            onComplete();
        }
    }

    public void LoadResource(List<string> resourseNameList, Action onComplete, bool isAutoUnloadFalse = true)
    {
        // Same sequential chain as LoadResourceListByID, resolving each entry by resource name.
        this.loadResource(resourseNameList, 0, onComplete, isAutoUnloadFalse);
    }

    private void loadResource(List<string> resourseNameList, int curIndex, Action onComplete, bool isAutoUnloadFalse = true)
    {
        if (resourseNameList.Count > curIndex)
        {
            this.LoadResource(resourseNameList[curIndex], null, (isSuc, obj) =>
            {
                curIndex++;
                this.loadResource(resourseNameList, curIndex, onComplete, isAutoUnloadFalse);
            }, isAutoUnloadFalse);
        }
        else
        {
            onComplete();
        }
    }

    public void LoadResource(string resourseName, Action<float> onProgress, Action<bool, UnityEngine.Object> onComplete, bool isAutoUnloadFalse = true)
    {
        // Resolves the name to its catalog ID; an unknown or empty name reports false without
        // calling onProgress.
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorInfo, resourseItemInfoList) =>
        {
            var existItem = resourseItemInfoList.Find(p => p.ResourceName == resourseName && !string.IsNullOrEmpty(resourseName));
            if (existItem != null)
            {
                string resourceID = existItem.ResourceID;
                this.LoadResourceByID(resourceID, onProgress, onComplete, isAutoUnloadFalse);
            }
            else
            {
                onComplete(false, null);
            }
        });

    }

    public void LoadResourceID(string resourceName, Action<bool, string> onComplete)
    {
        // Reports the catalog ID for a name, or false with an empty string when no catalog entry
        // matches.
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorInfo, resourseItemInfoList) =>
        {
            var existItem = resourseItemInfoList.Find(p => p.ResourceName == resourceName && !string.IsNullOrEmpty(resourceName));
            if (existItem != null)
            {
                onComplete(true, existItem.ResourceID);
            }
            else
            {
                onComplete(false, string.Empty);
            }
        });
    }

    public void LoadResourceByID(string resourceID, Action<float> onProgress, Action<bool, UnityEngine.Object> onComplete, bool isAutoUnloadFalse = true)
    {
        // Resolves the ID in the catalog, then queues a new load, queues behind a pending one, or
        // answers at once for a Loaded item.
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorInfo, resourseItemInfoList) =>
        {
            ResourseItemInfo curItem = resourseItemInfoList.Find(p => p.ResourceID == resourceID && !string.IsNullOrEmpty(resourceID));
            if (curItem != null)
            {
                // Set on the catalog entry on every call, so the latest request's value wins on
                // that entry.
                curItem.SetIsAutoUnloadAssetbundleFalse(isAutoUnloadFalse);
                var existItem = this._loadingResourseItemList.Find(p => p.ResoursePath == curItem.ResoursePath);
                if (existItem == null)
                {
                    this.addResourseLoadingQueue(curItem, onProgress, (isLoadSuccess) =>
                    {
                        // Read back from the tracked list because the queue callback carries only
                        // a success flag; success there implies a non-null bundle.
                        var returnItem = this._loadingResourseItemList.Find(p => p.ResoursePath == curItem.ResoursePath);
                        this.Try(() =>
                        {
                            onComplete(isLoadSuccess, isLoadSuccess ? returnItem.AssetBundle.mainAsset : null);
                        });
                    }
                    );
                    this.loadResourceFromDisk();
                }
                else
                {
                    switch (existItem.CurAssetLoadState)
                    {
                        // No callback is made for an item in the None state.
                        case AssetLoadState.None:
                            break;
                        case AssetLoadState.NotLoad:
                        case AssetLoadState.Loading:
                        case AssetLoadState.LoadSuccessWaitCallback:
                            // Queues a second entry behind the pending one; both fire when the
                            // shared item finishes.
                            this.addResourseLoadingQueue(curItem, onProgress, (isLoadSuccess) =>
                            {
                                var returnItem = this._loadingResourseItemList.Find(p => p.ResoursePath == curItem.ResoursePath);
                                this.Try(() =>
                                {
                                    onComplete(isLoadSuccess, isLoadSuccess ? returnItem.AssetBundle.mainAsset : null);
                                });
                            });
                            this.loadResourceFromDisk();
                            break;
                        case AssetLoadState.Loaded:
                            this.Try(() =>
                            {
                                // Already delivered once: answers immediately, bypassing the
                                // queue, with false when the bundle failed to load.
                                onComplete.Execute(existItem.AssetBundle != null, existItem.AssetBundle != null ? existItem.AssetBundle.mainAsset : null);
                            });
                            break;
                    }
                }
            }
            else
            {
                // An empty ID is only warned about; a non-empty ID missing from the catalog is
                // logged as an error. Both report false.
                if (String.IsNullOrEmpty(resourceID))
                {
                    Logger.LogWarning("resourceID为空，没有加载:" + resourceID);
                }
                else
                {
                    Logger.LogError("没找到资源,resourceID:" + resourceID);
                }
                this.Try(() =>
                {
                    onComplete(false, null);
                });
            }
        });
    }


    public void UnloadResource(string resourcePath, bool unloadAllLoadedObjects = true)
    {

        // Runs inside the catalog callback; only tracked items are considered, and IsCanUnload
        // gates every release.
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuc, err, resItemList) =>
       {
          
           if (this._loadingResourseItemList != null)
           {
               var releaseResItem = this._loadingResourseItemList.Find(p => p.ResoursePath == resourcePath);
               if (releaseResItem != null)
               {
                   if (releaseResItem.IsCanUnload())
                   {
                       if (releaseResItem.IsDependence)
                       {
                           // A dependence is released only when exactly one tracked item lists it
                           // and that item allows unloading; one listed by no item or by several
                           // is kept.
                           var parentItemList = this._loadingResourseItemList.Where(p => p.SubAssets.Contains(resourcePath)).ToList();
                           if (parentItemList.Count == 1 && parentItemList.CountEx(p => !p.IsCanUnload()) == 0)
                           {
                               releaseResItem.ReleaseAsset(unloadAllLoadedObjects);
                               this._loadingResourseItemList.Remove(releaseResItem);
                           }
                           else
                           {
                               if (GameBaseController.IsLogLoadAssetInfo)
                               {
                                   Logger.Log("pass>>>" + releaseResItem.ResoursePath);
                               }
                           }
                       }
                       else
                       {
                           // Sub-assets are handled first, while this parent is still tracked, so
                           // the single-parent check sees exactly this item. Example: A and B both
                           // list X; unloading A skips X, and unloading B later releases X because
                           // B is then its only parent.
                           for (int i = 0; i < releaseResItem.SubAssets.Count; i++)
                           {
                               string subAsset = releaseResItem.SubAssets[i];

                               var subAssetParentItemList = this._loadingResourseItemList.FindAll(p => p.SubAssets.Contains(subAsset));
                               if (subAssetParentItemList.Count == 1 && subAssetParentItemList[0].ResoursePath == resourcePath)
                               {
                                   UnloadResource(subAsset, unloadAllLoadedObjects);
                               }
                               else
                               {
                                   if (GameBaseController.IsLogLoadAssetInfo)
                                   {
                                       Logger.Log("pass>>>" + subAsset);
                                   }
                               }
                           }

                           releaseResItem.ReleaseAsset(unloadAllLoadedObjects);
                           this._loadingResourseItemList.Remove(releaseResItem);
                       }
                   }
                   else
                   {
                       if (GameBaseController.IsLogLoadAssetInfo)
                       {
                           Logger.Log("pass unload:" + releaseResItem.ResoursePath);
                       }
                   }
               }
           }

           if (GameBaseController.IsLogLoadAssetInfo)
           {
               Logger.Log("UnloadResource end:" + resourcePath);
           }
       });
    }

    public void UnloadCurAssetBundleFalse()
    {
        if (this._loadingResourseItemList != null)
        {
             
            // Repeats until no candidate is left; the filter mirrors the checks under which
            // UnloadAssetbundleAsFalse removes a non-dependence item, which is what lets the loop
            // end.
            while (true)
            {
                var releaseResItem = this._loadingResourseItemList.Find(p =>
                    p.IsAutoUnloadAssetbundleFalse
                    && !p.IsInObjectPool
                    && !p.IsDependence
                    && p.IsCanUnload()
                    && p.CurAssetLoadState== AssetLoadState.Loaded
                    );

                if (releaseResItem != null)
                {
                    this.UnloadAssetbundleAsFalse(releaseResItem.ResoursePath);
                }
                else
                {
                    break;
                }
            }
        }
      
    }

    public void UnloadAssetbundleAsFalse(string resourcePath)
    {
        // Synchronous counterpart of UnloadResource(path) with the same single-parent rules, but
        // each level must also be flagged, outside the object pool and Loaded, and bundles are
        // released with unloadAllLoadedObjects false.
        if (this._loadingResourseItemList != null)
        {
            var releaseResItem = this._loadingResourseItemList.Find(p => p.ResoursePath == resourcePath);
            if (releaseResItem != null && releaseResItem.IsAutoUnloadAssetbundleFalse && !releaseResItem.IsInObjectPool
                 && releaseResItem.CurAssetLoadState==AssetLoadState.Loaded)
            {
                if (releaseResItem.IsCanUnload())
                {
                    if (releaseResItem.IsDependence)
                    {
                        var parentItemList = this._loadingResourseItemList.FindAll(p => p.SubAssets.Contains(resourcePath));
                        if (parentItemList.Count == 1 && parentItemList.CountEx(p => !p.IsCanUnload()) == 0)
                        {
                            releaseResItem.ReleaseAsset(unloadAllLoadedObjects: false);
                            this._loadingResourseItemList.Remove(releaseResItem);
                        }
                        else
                        {
                            if (GameBaseController.IsLogLoadAssetInfo)
                            {
                                Logger.Log("pass UnloadAssetbundleAsFalse>>> " + releaseResItem.ResoursePath);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < releaseResItem.SubAssets.Count; i++)
                        {
                            string subAsset = releaseResItem.SubAssets[i];

                            var subAssetParentItemList = this._loadingResourseItemList.FindAll(p => p.SubAssets.Contains(subAsset));
                            if (subAssetParentItemList.Count == 1 && subAssetParentItemList[0].ResoursePath == resourcePath)
                            {
                                UnloadAssetbundleAsFalse(subAsset);
                            }
                            else
                            {
                                if (GameBaseController.IsLogLoadAssetInfo)
                                {
                                    Logger.Log("pass UnloadAssetbundleAsFalse>>>" + subAsset);
                                }
                            }
                        }

                        releaseResItem.ReleaseAsset(unloadAllLoadedObjects: false);
                        this._loadingResourseItemList.Remove(releaseResItem);
                        releaseResItem = null;
                        // Runs a full collection after each requested item is released, so
                        // UnloadCurAssetBundleFalse collects once per item it removes.
                        GC.Collect();
                    }
                }
                else
                {
                    if (GameBaseController.IsLogLoadAssetInfo)
                    {
                        Logger.Log("pass UnloadAssetbundleAsFalse:" + releaseResItem.ResoursePath);
                    }
                }
            }
        }

        if (GameBaseController.IsLogLoadAssetInfo)
        {
            Logger.Log("UnloadAssetbundleAsFalse end:" + resourcePath);
        }
    }

    public void UnloadResource()
    {
        // Flags every catalog entry for auto-unload, but only when the catalog load succeeded.
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorInfo, resourseItemInfoList) =>
        {
            if (isSuccess)
            {
                for (int i = 0; i < resourseItemInfoList.Count; i++)
                {
                    resourseItemInfoList[i].IsAutoUnloadAssetbundleFalse = true;
                }
            }
        });
        if (GameBaseController.IsLogLoadAssetInfo)
        {
            Logger.Log("UnloadResource begin2");
        }
        if (this._loadingResourseItemList != null)
        {
            if (GameBaseController.IsLogLoadAssetInfo)
            {
                Logger.Log("_resourseItemList.Count" + this._loadingResourseItemList.Count);
            }
            // Iterates over a copy of the paths because unloading removes items from the tracked
            // list.
            List<string> list = this._loadingResourseItemList.Select(p => p.ResoursePath).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                string resourcePath = list[i];
                this.UnloadResource(resourcePath, true);
            }
        }
        // After the per-path unloads are issued, unused assets are swept, the current scene task
        // is cleared and a collection runs.
        Resources.UnloadUnusedAssets();
        GameSystem.Instance.GameBaseController.ClearCurrentSceneTask();
        GC.Collect();

        if (GameBaseController.IsLogLoadAssetInfo)
        {
            Logger.Log("UnloadResource end");
        }
    }

    #endregion
}
