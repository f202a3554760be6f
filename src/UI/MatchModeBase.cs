/*
 * Shows one mode tile on the mode selection screen from its template and the player's data, and
 * handles clicks on the tile and on its download button. InitUI reads the unlock and open state
 * from PlayerModeInfo and the activity state from PlayerActivityInfo, sets which markers are
 * visible, and rebinds both click handlers. A click on the tile repeats the unlock and open checks
 * and starts a download if resources are missing. Otherwise it opens the window whose mode info
 * matches the template. The three download flags are shared state: onClickDownload sets the
 * downloading flag, and the completion callback clears it and records success, each followed by
 * another InitUI.
 */
using System;
using Net.Model;
using UnityEngine;

/// <summary>
/// 模式选择界面上的一个模式：标题、未解锁和未开放的提示、活动角标、资源下载状态
/// </summary>
public class MatchModeBase : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 本模式参与的活动组（多倍收益）
    /// </summary>
    public AvtivityGroupType curActivityGroup;

    /// <summary>
    /// 开放本模式的活动组
    /// </summary>
    public AvtivityGroupType curModeOpenState;

    /// <summary>
    /// 本模式需要另外下载资源
    /// </summary>
    public bool thisModeNeedDownload;

    /// <summary>
    /// 资源正在下载
    /// </summary>
    public bool thisModeisDownLoading;

    /// <summary>
    /// 资源已下载完整
    /// </summary>
    public bool thisModeNeedDownLoadResourceFully;

    /// <summary>
    /// Must be assigned before InitUI or any click, because every method reads its id, modelType or
    /// pvType.
    /// </summary>
    public t_playmodel_templete MatchModeTemplete;

    /// <summary>
    /// The download callbacks forward to these listeners. Either setter replaces both, so only the
    /// most recently set pair receives updates.
    /// </summary>
    private Action<float> _onDownLoadProgress;
    private Action<bool> _onDownLoadComplete;

    #endregion

    #region method

    /// <summary>
    /// 按模板和玩家数据显示本模式
    /// </summary>
    public void InitUI()
    {
        PlayerModeInfo playerModeInfo = GameSystem.Instance.PlayerInfo.PlayerModeInfo;

        transform.Find("LabelTitle").GetComponent<UILabel>().text = GameSystem.Instance.CommonService.GetRightMatchModelTitleDes(MatchModeTemplete.id);

        bool isUnlock = playerModeInfo.CheckModeIsUnlock(MatchModeTemplete);
        transform.Find("Lock").gameObject.SetActive(!isUnlock);
        transform.Find("Lock/Label").GetComponent<UILabel>().text = string.Format("LblMathModeOpen".Translate(), playerModeInfo.GetModeUnlockLevel(MatchModeTemplete));

        bool isOpen = playerModeInfo.CheckModeIsOpen(MatchModeTemplete);
        // The open time shows only for a mode that is unlocked but closed. A locked mode shows
        // only the lock, so the two hints never appear together.
        transform.Find("LabelOpenTime").gameObject.SetActive(isUnlock && !isOpen);
        transform.Find("LabelOpenTime").GetComponent<UILabel>().text = playerModeInfo.GetModeOpenTime(MatchModeTemplete);

        // 多倍收益活动和开放本模式的活动进行中时显示角标
        GameObject multifoldTag = transform.Find("SpriteMultifold").gameObject;
        // Hidden first because the activity check answers through a callback. The tag appears only
        // when that callback reports at least one activity, and stays hidden for any other group.
        multifoldTag.SetActive(false);
        if (curActivityGroup == AvtivityGroupType.MultifoldProfit)
        {
            GameSystem.Instance.PlayerInfo.PlayerActivityInfo.CheckIsExistMultifoldProfitActivity((MatchMode)MatchModeTemplete.modelType,
                activityList => multifoldTag.SetActive(activityList.Count > 0));
        }
        // The marker needs a configured open group and an activity of that group in TiaoJianReach.
        // With curModeOpenState None it stays hidden without scanning the list.
        transform.Find("SpriteActivity").gameObject.SetActive(curModeOpenState != AvtivityGroupType.None
            && GameSystem.Instance.PlayerInfo.PlayerActivityInfo.ActivityStateInfoList.Exists(p => p.ActivityGroup == curModeOpenState && p.State == ActivityState.TiaoJianReach));

        // The button and the progress indicator never show together. For example, needDownload
        // true, fully false and downloading true shows only the indicator. Complete resources show
        // neither.
        transform.Find("BtnDownload").gameObject.SetActive(thisModeNeedDownload && !thisModeNeedDownLoadResourceFully && !thisModeisDownLoading);
        transform.Find("Downloading").gameObject.SetActive(thisModeNeedDownload && thisModeisDownLoading);

        // Assigning onClick replaces the earlier handler, so repeated InitUI calls, including
        // those from download callbacks, leave one handler per object.
        UIEventListener.Get(gameObject).onClick = go => onClickMode();
        UIEventListener.Get(transform.Find("BtnDownload").gameObject).onClick = go => onClickDownload();
    }

    /// <summary>
    /// 点击模式：未解锁提示开放等级，未开放提示开放时间，地图还没下载时和下载按钮一样（下载中不再开始），
    /// 否则按模式对应的窗口类型进入（创建房间或开始匹配）
    /// </summary>
    private void onClickMode()
    {
        PlayerModeInfo playerModeInfo = GameSystem.Instance.PlayerInfo.PlayerModeInfo;
        WindowController windowController = GameSystem.Instance.UIController.GlobalUIWindowController.WindowController;
        // The checks run in the same order as InitUI's hints, so a locked or closed mode never
        // starts a download.
        if (!playerModeInfo.CheckModeIsUnlock(MatchModeTemplete))
        {
            windowController.ShowDialog(string.Format("LblMathModeOpen".Translate(), playerModeInfo.GetModeUnlockLevel(MatchModeTemplete)), DialogButtons.OK, null);
            return;
        }
        if (!playerModeInfo.CheckModeIsOpen(MatchModeTemplete))
        {
            windowController.ShowDialog(playerModeInfo.GetModeOpenTime(MatchModeTemplete), DialogButtons.OK, null);
            return;
        }
        // While a download runs, a click does nothing, so a second download cannot start from this
        // tile.
        if (thisModeNeedDownload && !thisModeNeedDownLoadResourceFully)
        {
            if (!thisModeisDownLoading)
            {
                onClickDownload();
            }
            return;
        }

        WindowRelationShipController windowRelationShipController = GameSystem.Instance.UIController.LobbyController.MainMenuController.WindowRelationShipController;
        // The first window template whose mode info matches both match mode and play mode is used.
        // If none matches, the click has no effect.
        t_window_type_templete windowTemplete = GameSystem.Instance.ResourseManager.BaseData.t_window_type_templete_List.Find(p =>
        {
            ModeInfo modeInfo = windowRelationShipController.GetWindowModeType(p.id);
            return modeInfo.matchMode == (MatchMode)MatchModeTemplete.modelType && modeInfo.playMode == (PlayModeType)MatchModeTemplete.pvType;
        });
        if (windowTemplete != null)
        {
            windowRelationShipController.RelateWindow(windowTemplete.id);
        }
    }

    /// <summary>
    /// 下载本模式延迟下载的地图，下载完成后通知服务器
    /// </summary>
    private void onClickDownload()
    {
        MatchMode matchMode = (MatchMode)MatchModeTemplete.modelType;
        PlayModeType playModeType = (PlayModeType)MatchModeTemplete.pvType;
        // Progress is a fraction shown as a truncated whole percent: 0.456 shows as 45%.
        Action<float> onProgress = progress => transform.Find("Downloading/Label").GetComponent<UILabel>().text = (int)(progress * 100) + "%";
        // The tile is marked complete only on success, so a failed download shows the download
        // button again.
        Action<bool> onComplete = isSuccess =>
        {
            thisModeisDownLoading = false;
            thisModeNeedDownLoadResourceFully = isSuccess;
            InitUI();
        };
        if (matchMode == MatchMode.GuardGlory)
        {
            SetGuardGloryDownLoadListener(onProgress, onComplete);
        }
        else
        {
            SetPVPGetFlagMatchDownLoadListener(onProgress, onComplete);
        }
        // Set and redrawn before the download starts, which hides the button and makes further
        // tile clicks ignored at once.
        thisModeisDownLoading = true;
        InitUI();

        // 界面离开后监听被清空，下载照常完成并通知服务器
        GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.BeginDownloadModeResource(matchMode,
            progress => _onDownLoadProgress.Execute(progress),
            isSuccess =>
            {
                // The server is notified only on success, and before the listeners run. A failure
                // only resets the tile.
                if (isSuccess)
                {
                    GameSystem.Instance.NetworkProxy.DelayDownloadComplate(matchMode, playModeType);
                }
                _onDownLoadComplete.Execute(isSuccess);
            });
    }

    /// <summary>
    /// 夺旗资源下载的进度和完成监听，界面离开时清空
    /// </summary>
    public void SetPVPGetFlagMatchDownLoadListener(Action<float> onProgress, Action<bool> onComplete)
    {
        _onDownLoadProgress = onProgress;
        _onDownLoadComplete = onComplete;
    }

    /// <summary>
    /// 守卫荣耀资源下载的进度和完成监听，界面离开时清空
    /// </summary>
    public void SetGuardGloryDownLoadListener(Action<float> onProgress, Action<bool> onComplete)
    {
        _onDownLoadProgress = onProgress;
        _onDownLoadComplete = onComplete;
    }

    #endregion
}
