/*
 * Runs the matching screen. The team screen calls BeginMatching when a match start succeeds; this
 * sets the matching flag and start time, then opens the screen. While the flag is set, Update
 * shows elapsed and expected seconds each frame, and server pushes redraw the tank-group counts. A
 * successful cancel or a match success clears the flag and navigates away. TeamBaseController
 * reads IsMatching to decide whether leaving its screen should exit the team.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 匹配界面：已等待的时间和预计等待时间、各坦克组的人数，可取消匹配
/// </summary>
public class TeamMatchingController : LobbyMenuBase
{
    #region field attribute

    private bool _isMatching;
    private MatchMode _matchMode;
    private int _matchWaitTime;
    private List<MatchingUserInfo> _matchingUsersList = new List<MatchingUserInfo>();
    /// <summary>
    /// Time.time at the start of matching; Update subtracts it to get the elapsed seconds.
    /// </summary>
    private float _beginTime;
    private UILabel _lblWaitTime;
    private UIGrid _gridGroups;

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

    #region override

    public override void OnInitMenu()
    {
        base.OnInitMenu();
        _lblWaitTime = transform.Find("LabelWaitTime").GetComponent<UILabel>();
        _gridGroups = transform.Find("Grid").GetComponent<UIGrid>();
        // Cancel uses the room ID held by PlayerTeamBaseInfo.
        UIEventListener.Get(transform.Find("BtnCancel").gameObject).onClick = go =>
            GameSystem.Instance.NetworkProxy.CancelMatch(GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurRoomID);
    }

    /// <summary>
    /// 匹配中每帧显示已等待的秒数和预计等待时间
    /// </summary>
    private void Update()
    {
        if (_isMatching)
        {
            // Elapsed time is truncated to whole seconds. Example: started at 10.0 and now 25.7
            // with a wait of 60 shows "15/60".
            _lblWaitTime.text = (int)(Time.time - _beginTime) + "/" + _matchWaitTime;
        }
    }

    #endregion

    #region method

    public void BeginMatching(MatchMode matchMode, int matchWaitTime)
    {
        // Set before NavigateTo, so the team screen's OnNavigatedFrom sees matching in progress
        // and does not exit the team.
        _isMatching = true;
        _matchMode = matchMode;
        _matchWaitTime = matchWaitTime;
        _beginTime = Time.time;
        _matchingUsersList = new List<MatchingUserInfo>();
        // Group rows left from an earlier match are cleared before the screen opens.
        _gridGroups.ClearChilddren();
        NavigateTo();
    }

    /// <summary>
    /// 取消匹配的应答：成功则结束匹配，有原来的房间时回到房间，否则回到大厅
    /// </summary>
    public void OnCancelMatch(bool isCancel, int roomID)
    {
        if (!isCancel)
        {
            Logger.Log("取消匹配失败，房间：" + roomID);
            return;
        }
        // A failed cancel leaves matching running; a successful one stops the timer display first.
        _isMatching = false;
        MainMenuController menu = GameSystem.Instance.UIController.LobbyController.MainMenuController;
        // A room ID above 0 returns to that room's screen; 0 or less returns to the start menu.
        if (roomID > 0)
        {
            menu.TeamBaseController.NavigateTo();
        }
        else
        {
            menu.StartMenuController.NavigateTo();
        }
    }

    /// <summary>
    /// 各坦克组的人数，一组一行
    /// </summary>
    public void OnReceiveMatchingUsersInfo(List<MatchingUserInfo> matchingUsersList)
    {
        // Each push replaces the stored list, and every group row is rebuilt from it.
        _matchingUsersList = matchingUsersList;
        _gridGroups.ClearChilddren();
        Object itemPrefab = this.GetGameParam("MatchingGroupItem");
        foreach (MatchingUserInfo info in _matchingUsersList)
        {
            Transform row = ((GameObject)Instantiate(itemPrefab)).transform;
            row.parent = _gridGroups.transform;
            row.localPosition = Vector3.zero;
            row.localScale = Vector3.one;
            row.Find("LabelGroup").GetComponent<UILabel>().text = info.TankGroup.ToString();
            row.Find("LabelNum").GetComponent<UILabel>().text = info.TankNum.ToString();
        }
        _gridGroups.BeginReposition();
    }

    /// <summary>
    /// 匹配完成，结束匹配；战斗结束后大厅从开始菜单显示
    /// </summary>
    public void OnTeamMatchSuccess()
    {
        // Cleared before leaving so the timer stops; the lobby then waits on the start menu while
        // the battle loads.
        _isMatching = false;
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.NavigateTo();
    }

    #endregion
}
