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

    public t_playmodel_templete MatchModeTemplete;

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
        transform.Find("LabelOpenTime").gameObject.SetActive(isUnlock && !isOpen);
        transform.Find("LabelOpenTime").GetComponent<UILabel>().text = playerModeInfo.GetModeOpenTime(MatchModeTemplete);

        // 多倍收益活动和开放本模式的活动进行中时显示角标
        GameObject multifoldTag = transform.Find("SpriteMultifold").gameObject;
        multifoldTag.SetActive(false);
        if (curActivityGroup == AvtivityGroupType.MultifoldProfit)
        {
            GameSystem.Instance.PlayerInfo.PlayerActivityInfo.CheckIsExistMultifoldProfitActivity((MatchMode)MatchModeTemplete.modelType,
                activityList => multifoldTag.SetActive(activityList.Count > 0));
        }
        transform.Find("SpriteActivity").gameObject.SetActive(curModeOpenState != AvtivityGroupType.None
            && GameSystem.Instance.PlayerInfo.PlayerActivityInfo.ActivityStateInfoList.Exists(p => p.ActivityGroup == curModeOpenState && p.State == ActivityState.TiaoJianReach));

        transform.Find("BtnDownload").gameObject.SetActive(thisModeNeedDownload && !thisModeNeedDownLoadResourceFully && !thisModeisDownLoading);
        transform.Find("Downloading").gameObject.SetActive(thisModeNeedDownload && thisModeisDownLoading);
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
