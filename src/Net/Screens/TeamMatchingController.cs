using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 匹配界面：匹配中的模式、预计等待时间和各坦克组的人数
/// </summary>
public class TeamMatchingController : MonoBehaviour
{
    #region field attribute

    private bool _isMatching;
    private MatchMode _matchMode;
    private int _matchWaitTime;
    private List<MatchingUserInfo> _matchingUsersList = new List<MatchingUserInfo>();

    public bool IsMatching
    {
        get { return _isMatching; }
    }

    /// <summary>
    /// 预计等待时间（秒）
    /// </summary>
    public int MatchWaitTime
    {
        get { return _matchWaitTime; }
    }

    #endregion

    #region method

    public void BeginMatching(MatchMode matchMode, int matchWaitTime)
    {
        _isMatching = true;
        _matchMode = matchMode;
        _matchWaitTime = matchWaitTime;
        _matchingUsersList = new List<MatchingUserInfo>();
    }

    /// <summary>
    /// 取消匹配的应答：成功则结束匹配，回到原来的房间
    /// </summary>
    public void OnCancelMatch(bool isCancel, int roomID)
    {
        if (!isCancel)
        {
            Logger.Log("取消匹配失败，房间：" + roomID);
            return;
        }
        _isMatching = false;
    }

    public void OnReceiveMatchingUsersInfo(List<MatchingUserInfo> matchingUsersList)
    {
        _matchingUsersList = matchingUsersList;
    }

    /// <summary>
    /// 匹配完成，结束匹配
    /// </summary>
    public void OnTeamMatchSuccess()
    {
        _isMatching = false;
    }

    #endregion
}
