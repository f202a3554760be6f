/*
 * Builds the lobby's mode-selection grid from the play-mode table each time the menu is shown. On
 * arrival it shows the back button, clears and refills the grid with one cloned prefab per visible
 * mode, and attaches a mode-specific item component chosen by play type and match type. It then
 * runs a pending one-shot guide callback. On leaving it hides the back button and passes null
 * listeners to the two item types that track a resource download; _matchModeBaseList carries the
 * attached components from the refill to that leave handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Model;
using UnityEngine;
using TankLibHelper;

/// <summary>
/// 模式选择菜单界面.详细见SelectModeWindow.tga
/// </summary>
public class SelectModeWindowController : LobbyMenuBase
{

    private UIGrid _gridMode;
    /// <summary>
    /// Components attached in the last refill, in grid order; cleared at the start of each refill.
    /// </summary>
    private List<MatchModeBase> _matchModeBaseList = new List<MatchModeBase>();
    private List<t_playmodel_templete> _matchModeList;    /// <summary>
    /// 能打开对战界面的模式列表
    /// </summary>
    public List<t_playmodel_templete> MatchModeList
    {
        get
        {
            // Re-queried on every read: rows with isShow equal to 1, sorted ascending by
            // orderByNum, so rows with isShow 1,1,0 and orderByNum 3,1,2 yield the rows numbered 1
            // then 3. The field is overwritten on each read.
            _matchModeList = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Where(p => p.isShow == 1).OrderByCustom((x, y) => x.orderByNum.CompareTo(y.orderByNum)).ToList();
            return _matchModeList;
        }
    }

    /// <summary>
    /// One-shot hook: it runs on the next arrival after the grid is rebuilt and is then cleared, so
    /// later visits do not repeat it.
    /// </summary>
    public Action BeginGuideOnOpenSelectedModeWindow;

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
        updateMatchModeList();
        if (BeginGuideOnOpenSelectedModeWindow != null)
        {
            BeginGuideOnOpenSelectedModeWindow.Execute();
            BeginGuideOnOpenSelectedModeWindow = null;
        }
    }

    public override void OnInitMenu()
    {
        base.OnInitMenu();
        _gridMode = transform.Find("ModeGrid").GetComponent<UIGrid>();
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(false);

        // Only the flag-capture PvP item and the guard item get download state in the refill, so
        // only they have their listeners reset here.
        for (int i = 0; i < _matchModeBaseList.Count; i++)
        {
            if (_matchModeBaseList[i] == null) continue;
            if (_matchModeBaseList[i] is UIPVPGetFlagMatchMode)
            {
                _matchModeBaseList[i].SetPVPGetFlagMatchDownLoadListener(null, null);
            }
            else if (_matchModeBaseList[i] is UIGuardGloryMatchMode)
            {
                _matchModeBaseList[i].SetGuardGloryDownLoadListener(null, null);
            }
        }
    }
    /// <summary>
    /// 更新可选择的游戏模式界面
    /// </summary>
    private void updateMatchModeList()
    {
        // Old clones and tracked components are dropped first so repeated visits do not stack
        // items.
        _gridMode.ClearChilddren();
        _matchModeBaseList.Clear();
        var item = this.GetGameParam("SelectModeItem");
        // MatchModeList is read again for the loop condition and for the element, so each
        // iteration re-runs the table query.
        for (int i = 0; i < MatchModeList.Count; i++)
        {
            var mc = MatchModeList[i];
            GameObject clone = Instantiate(item) as GameObject;
            // Local position, rotation and scale are reset so the grid, not the prefab's saved
            // transform, decides placement.
            clone.transform.parent = _gridMode.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localRotation = Quaternion.identity;
            clone.transform.localScale = Vector3.one;
            MatchModeBase mmb = null;
            // The component depends on both pvType and modelType; combinations with no case, such
            // as EDPlayMode or PvP Dynamic, leave the clone in the grid without a mode component
            // and untracked.
            switch ((PlayModeType)mc.pvType)
            {
                case PlayModeType.None:
                    break;
                case PlayModeType.PVPPlayMode:
                    switch ((MatchMode)mc.modelType)
                    {
                        case MatchMode.Dynamic:
                            break;
                        case MatchMode.GetFlagMatch: //夺旗
                            mmb = clone.AddComponent<UIPVPGetFlagMatchMode>();
                            mmb.curActivityGroup = AvtivityGroupType.MultifoldProfit;
                            mmb.curModeOpenState = AvtivityGroupType.GetFlagActity;
                            // Download flags are read from the delayed-download manager while the
                            // grid is built, so the item shows the state at the moment the menu
                            // opened.
                            mmb.thisModeNeedDownload = true;
                            mmb.thisModeisDownLoading = GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.IsDuoqiResDownloading();
                            mmb.thisModeNeedDownLoadResourceFully = GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.IsDupqiResourceFully();
                            break;
                        case MatchMode.HunZhanMatch: //对战
                            mmb = clone.AddComponent<UIHunZhanMatchMode>();
                            mmb.curModeOpenState = AvtivityGroupType.ShaLuActity;
                            mmb.curActivityGroup = AvtivityGroupType.MultifoldProfit;
                            break;
                        case MatchMode.ZaoYuMatch:
                            mmb = clone.AddComponent<UIPVPZaoYuMatchMode>();
                            mmb.curActivityGroup = AvtivityGroupType.MultifoldProfit;
                            break;
                        case MatchMode.TianTiMatch:
                            mmb = clone.AddComponent<UITianTiMatchMode>();
                            mmb.curModeOpenState = AvtivityGroupType.TianTiActity;
                            mmb.curActivityGroup = AvtivityGroupType.MultifoldProfit;
                            break;
                        default:
                            break;
                    }
                    break;
                case PlayModeType.PVEPlayMode:
                    switch ((MatchMode)mc.modelType)
                    {
                        case MatchMode.GetFlagMatch:
                            mmb = clone.AddComponent<UIPVEGetFlagMtchMode>();
                            break;
                        case MatchMode.ZaoYuMatch:
                            mmb = clone.AddComponent<UIPVEZaoYuMatchMode>();
                            break;
                        case MatchMode.GuardGlory:
                            mmb = clone.AddComponent<UIGuardGloryMatchMode>();
                            mmb.thisModeNeedDownload = true;
                            mmb.thisModeisDownLoading = GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.IsDefenseResDownloading();
                            mmb.thisModeNeedDownLoadResourceFully = GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.IsDefenseResourceFully();
                            break;
                        case MatchMode.ShanDianMatch:
                            mmb = clone.AddComponent<UIShanDianMatchMode>();
                            break;
                        default:
                            break;
                    }
                    break;
                case PlayModeType.EDPlayMode:
                    break;
                default:
                    break;
            }
            if (mmb != null)
            {
                // _matchModeBaseList holds the items of this open only; OnNavigatedFrom skips null
                // entries.
                _matchModeBaseList.Add(mmb);
                mmb.MatchModeTemplete = mc;
                mmb.InitUI();
            }
        }
        // Layout runs once, after every clone is parented.
        _gridMode.BeginReposition();
    }
}
