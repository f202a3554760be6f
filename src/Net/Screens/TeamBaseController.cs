using System.Collections.Generic;
using Net.Model;
using UnityEngine;

/// <summary>
/// 队伍界面：房间的模式、队员、自己的准备状态与坦克、可邀请的玩家；开始匹配后交给匹配界面
/// </summary>
public class TeamBaseController : MonoBehaviour
{
    #region field attribute

    private PlayModeType _playModeType;
    private MatchMode _matchMode;
    private int _roomID;
    private List<TeamUserItem> _teamUserList = new List<TeamUserItem>();
    private bool _isReady;
    private int _equippedTankID;
    private InviteListMode _inviteListMode;
    private List<InviteableUserItem> _inviteableUserItemList = new List<InviteableUserItem>();
    private MatchModeInfo _matchModeInfo;

    public List<TeamUserItem> TeamUserList
    {
        get { return _teamUserList; }
    }

    private MainMenuController MainMenuController
    {
        get { return GameSystem.Instance.UIController.LobbyController.MainMenuController; }
    }

    #endregion

    #region method

    /// <summary>
    /// 以战斗模式和匹配模式初始化（创建房间、开始匹配或切换模式时）
    /// </summary>
    public void InitTeamBase(PlayModeType playModeType, MatchMode matchMode)
    {
        _playModeType = playModeType;
        _matchMode = matchMode;
    }

    /// <summary>
    /// 进入房间（创建或加入成功）：队员等待服务器刷新
    /// </summary>
    public void OnEnterTeam(int roomID)
    {
        _roomID = roomID;
        _isReady = false;
        _teamUserList = new List<TeamUserItem>();
    }

    public void OnRefreshTeamInfo(List<TeamUserItem> teamUserList)
    {
        _teamUserList = teamUserList;
    }

    /// <summary>
    /// 开始匹配的应答：成功则交给匹配界面，失败则提示
    /// </summary>
    public void OnReceiveBeginTeamMatch(bool isSucceed, int matchWaitTime, MatchModeInfo matchModeInfo)
    {
        if (!isSucceed)
        {
            showDialog("BeginMatchFailed");
            return;
        }
        _matchModeInfo = matchModeInfo;
        MainMenuController.TeamMatchingController.BeginMatching(matchModeInfo.MatchMode, matchWaitTime);
    }

    public void OnChangeEquippedTank(ScChangeEquippedTank changeEquippedTank)
    {
        if (changeEquippedTank.IsSuccess != 1)
        {
            Logger.Log("队伍内换坦克失败，结果：" + changeEquippedTank.IsSuccess);
            return;
        }
        _equippedTankID = changeEquippedTank.TankId;
    }

    /// <summary>
    /// 准备/取消准备的应答
    /// </summary>
    public void OnTeamUserStateChanged(bool isSuccess, byte isToReady)
    {
        if (!isSuccess)
        {
            Logger.Log("改变准备状态失败");
            return;
        }
        _isReady = isToReady == (byte)TeamState.Ready;
    }

    public void OnLoadInviteableUserList(bool isSuccess, int result, InviteListMode inviteListMode, List<InviteableUserItem> inviteableUserItemList)
    {
        if (!isSuccess)
        {
            Logger.Log("获取可邀请玩家列表失败，结果：" + result);
        }
        _inviteListMode = inviteListMode;
        _inviteableUserItemList = inviteableUserItemList;
    }

    /// <summary>
    /// 有队员被踢出：被踢的是自己则离开队伍并提示，否则从名单中去掉
    /// </summary>
    public void OnKickedUser(bool isSuccess, long kickedUserID)
    {
        if (kickedUserID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
        {
            _roomID = 0;
            _teamUserList = new List<TeamUserItem>();
            GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.LeaveTeam();
            showDialog("KickedOutOfTeam");
            return;
        }
        _teamUserList.RemoveAll(p => p.UserID == kickedUserID);
    }

    private void showDialog(string wordKey)
    {
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(wordKey.Translate(), DialogButtons.OK, null, true);
    }

    #endregion
}
