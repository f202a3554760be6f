/*
 * Runs the team room screen. PlayerTeamBaseInfo drives it through InitTeamBase, OnEnterTeam,
 * OnRefreshTeamInfo and OnLeaveTeam, and the other server replies arrive through the remaining On
 * methods. Button handlers only send requests through NetworkProxy with _roomID; the displayed
 * state changes when the reply comes back. showTeam rebuilds the member grid and the ready buttons
 * from _teamUserList and _isReady. Navigating away while still in a team and not matching sends an
 * exit request.
 */
using System.Collections.Generic;
using Net.Model;
using UnityEngine;

/// <summary>
/// 队伍界面：房间的模式、队员、自己的准备状态与坦克、可邀请的玩家；开始匹配后交给匹配界面。
/// 不是去匹配而离开本界面（返回）时退出队伍
/// </summary>
public class TeamBaseController : LobbyMenuBase
{
    #region field attribute

    private PlayModeType _playModeType;
    private MatchMode _matchMode;
    /// <summary>
    /// Local copy of the room used in every request; set by OnEnterTeam and reset to 0 by
    /// OnLeaveTeam.
    /// </summary>
    private int _roomID;
    private List<TeamUserItem> _teamUserList = new List<TeamUserItem>();
    /// <summary>
    /// Changes only through the server's reply to a ready request; entering a room resets it to
    /// false.
    /// </summary>
    private bool _isReady;
    /// <summary>
    /// The list mode from the last invite-list reply, sent again the next time the invite button is
    /// pressed.
    /// </summary>
    private InviteListMode _inviteListMode;
    private List<InviteableUserItem> _inviteableUserItemList = new List<InviteableUserItem>();

    #region 界面控件
    private UIGrid _gridMembers;
    private UIGrid _gridInvite;
    private GameObject _inviteWindow;
    private GameObject _btnReady;
    private GameObject _btnCancelReady;
    private GameObject _btnChangeMode;
    private UILabel _lblTank;
    #endregion

    private MainMenuController MainMenuController
    {
        get { return GameSystem.Instance.UIController.LobbyController.MainMenuController; }
    }

    #endregion

    #region override

    public override void OnInitMenu()
    {
        base.OnInitMenu();
        // The controls are looked up once here and used by every other method, so OnInitMenu must
        // run before them. InitTeamBase, for example, toggles _btnChangeMode.
        _gridMembers = transform.Find("Members/Grid").GetComponent<UIGrid>();
        _gridInvite = transform.Find("InviteWindow/Grid").GetComponent<UIGrid>();
        _inviteWindow = transform.Find("InviteWindow").gameObject;
        _btnReady = transform.Find("BtnReady").gameObject;
        _btnCancelReady = transform.Find("BtnCancelReady").gameObject;
        _btnChangeMode = transform.Find("BtnChangeMode").gameObject;
        _lblTank = transform.Find("LableTankName").GetComponent<UILabel>();

        // Both buttons share one handler, which asks for the opposite of _isReady.
        UIEventListener.Get(_btnReady).onClick = changeReady;
        UIEventListener.Get(_btnCancelReady).onClick = changeReady;
        UIEventListener.Get(_btnChangeMode).onClick = changeMode;
        // Leaving only sends the exit request; state is cleared when the exit reply reaches
        // PlayerTeamBaseInfo.
        UIEventListener.Get(transform.Find("BtnLeave").gameObject).onClick = go => GameSystem.Instance.NetworkProxy.ExitTeamLobby(_roomID);
        UIEventListener.Get(transform.Find("BtnChangeTank").gameObject).onClick = changeTank;
        // The difficulty is read from PlayerTeamBaseInfo at click time rather than kept on this
        // screen.
        UIEventListener.Get(transform.Find("BtnBeginMatch").gameObject).onClick = go =>
            GameSystem.Instance.NetworkProxy.BeginTeamMatch(_roomID, _matchMode, _playModeType, GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurDifficultyLevel);
        UIEventListener.Get(transform.Find("BtnInvite").gameObject).onClick = go => GameSystem.Instance.NetworkProxy.GetInviteFriendList(_inviteListMode);
        UIEventListener.Get(transform.Find("InviteWindow/Close").gameObject).onClick = go => _inviteWindow.SetActive(false);
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        MainMenuController.SetGoBackButtonVisualization(true);
        // The invite window is closed on every visit, then the stored member list is drawn.
        _inviteWindow.SetActive(false);
        showTeam();
    }

    /// <summary>
    /// 返回离开房间时向服务器退出队伍（应答 ScExitTeamLobby）；去匹配界面时留在队伍里
    /// </summary>
    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);
        // BeginMatching sets IsMatching before it navigates, so moving on to the matching screen
        // keeps the player in the room. After LeaveTeam the room is already 0, so a back
        // navigation from OnLeaveTeam sends nothing.
        if (GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.IsInTeam && !MainMenuController.TeamMatchingController.IsMatching)
        {
            GameSystem.Instance.NetworkProxy.ExitTeamLobby(_roomID);
        }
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
        // 只有 PVE 房间可以切换（难度）
        _btnChangeMode.SetActive(playModeType == PlayModeType.PVEPlayMode);
    }

    /// <summary>
    /// 进入房间（创建或加入成功）：队员等待服务器刷新
    /// </summary>
    public void OnEnterTeam(int roomID)
    {
        _roomID = roomID;
        _isReady = false;
        // Emptied until the server's refresh delivers the members.
        _teamUserList = new List<TeamUserItem>();
        NavigateTo();
    }

    /// <summary>
    /// 离开房间（退出、被踢或战斗结束）：本界面还开着时返回
    /// </summary>
    public void OnLeaveTeam()
    {
        _roomID = 0;
        _teamUserList = new List<TeamUserItem>();
        // Only goes back when this screen is shown; otherwise only the fields are cleared.
        if (gameObject.activeSelf)
        {
            MainMenuController.GoBack();
        }
    }

    public void OnRefreshTeamInfo(List<TeamUserItem> teamUserList)
    {
        _teamUserList = teamUserList;
        showTeam();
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
        // The matching screen takes the mode from the reply's info and the expected wait, then
        // navigates to itself.
        MainMenuController.TeamMatchingController.BeginMatching(matchModeInfo.MatchMode, matchWaitTime);
    }

    public void OnChangeEquippedTank(ScChangeEquippedTank changeEquippedTank)
    {
        if (changeEquippedTank.IsSuccess != 1)
        {
            Logger.Log("队伍内换坦克失败，结果：" + changeEquippedTank.IsSuccess);
            return;
        }
        // Updates the player's global equipped tank, which showTeam reads for the own-tank label;
        // the member rows take their tanks from the server's list.
        GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId = changeEquippedTank.TankId;
        showTeam();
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
        // True only when the byte equals TeamState.Ready; any other value means not ready.
        _isReady = isToReady == (byte)TeamState.Ready;
        showTeam();
    }

    public void OnLoadInviteableUserList(bool isSuccess, int result, InviteListMode inviteListMode, List<InviteableUserItem> inviteableUserItemList)
    {
        // A failure is only logged; the window is still built from the given list and opened.
        if (!isSuccess)
        {
            Logger.Log("获取可邀请玩家列表失败，结果：" + result);
        }
        _inviteListMode = inviteListMode;
        _inviteableUserItemList = inviteableUserItemList;
        _gridInvite.ClearChilddren();
        UnityEngine.Object itemPrefab = this.GetGameParam("InviteUserItem");
        foreach (InviteableUserItem user in _inviteableUserItemList)
        {
            // Copied into a local per row so that each invite button sends its own row's ID.
            long userID = user.UserID;
            Transform row = createRow(itemPrefab, _gridInvite, user.UserNickName, user.UserLevel, user.EquippedTankTemplateID);
            row.Find("LabelJuntuan").GetComponent<UILabel>().text = user.JuntuanName;
            UIEventListener.Get(row.Find("BtnInvite").gameObject).onClick = go => invite(userID);
        }
        _gridInvite.BeginReposition();
        _inviteWindow.SetActive(true);
    }

    /// <summary>
    /// 有队员被踢出：被踢的是自己则离开队伍并提示，否则从名单中去掉
    /// </summary>
    public void OnKickedUser(bool isSuccess, long kickedUserID)
    {
        // When the kicked player is this player, LeaveTeam clears the shared state and calls
        // OnLeaveTeam, which goes back if this screen is shown; the dialog follows.
        if (kickedUserID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
        {
            GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.LeaveTeam();
            showDialog("KickedOutOfTeam");
            return;
        }
        // Other players are removed from the local list at once, without waiting for a refresh.
        _teamUserList.RemoveAll(p => p.UserID == kickedUserID);
        showTeam();
    }

    /// <summary>
    /// 显示队员（名字、等级、坦克、准备状态，标出队长；自己是队长时别人的行上有踢出按钮）、自己的坦克和准备按钮
    /// </summary>
    private void showTeam()
    {
        long selfID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
        // Leadership comes from the list: this player's own entry must be present and flagged as
        // leader. An empty list means not leader.
        bool isLeader = _teamUserList.Exists(p => p.IsTeamLeader && p.UserID == selfID);
        // The grid is emptied and every row recreated on each call.
        _gridMembers.ClearChilddren();
        UnityEngine.Object itemPrefab = this.GetGameParam("TeamUserItem");
        foreach (TeamUserItem user in _teamUserList)
        {
            long userID = user.UserID;
            Transform row = createRow(itemPrefab, _gridMembers, user.UserNickName, user.UserLevel, user.EquippedTankID);
            row.Find("SpriteLeader").gameObject.SetActive(user.IsTeamLeader);
            row.Find("SpriteReady").gameObject.SetActive(user.State == UserTeamState.GetReady);
            GameObject btnKick = row.Find("BtnKick").gameObject;
            // Example: this player leads a team of three, so the two other rows show a kick button
            // and the own row does not.
            btnKick.SetActive(isLeader && userID != selfID);
            // The handler is attached on every row, hidden or not; it sends the row's user ID with
            // the current room.
            UIEventListener.Get(btnKick).onClick = go => GameSystem.Instance.NetworkProxy.KickTeamUser(userID, _roomID);
        }
        _gridMembers.BeginReposition();
        _lblTank.text = tankName(GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId);
        // Exactly one of the two ready buttons is shown, chosen by _isReady.
        _btnReady.SetActive(!_isReady);
        _btnCancelReady.SetActive(_isReady);
    }

    /// <summary>
    /// 一行玩家：名字、等级、坦克名
    /// </summary>
    private Transform createRow(UnityEngine.Object itemPrefab, UIGrid grid, string userName, int level, int tankID)
    {
        // Each row is parented to the grid with zero position and unit scale, and the grid's
        // BeginReposition then lays the rows out.
        Transform row = ((GameObject)Instantiate(itemPrefab)).transform;
        row.parent = grid.transform;
        row.localPosition = Vector3.zero;
        row.localScale = Vector3.one;
        row.Find("LabelName").GetComponent<UILabel>().text = userName;
        row.Find("LableLevel").GetComponent<UILabel>().text = level.ToString();
        row.Find("LableTankName").GetComponent<UILabel>().text = tankName(tankID);
        return row;
    }

    private string tankName(int tankID)
    {
        // The tank is found by ID in the template table, and its name key is resolved through the
        // game word table.
        var tank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == tankID);
        return GameSystem.Instance.ResourseManager.GetGameWordValue(tank.GetTankNameKey());
    }

    private void changeReady(GameObject go)
    {
        // Requests the opposite of the current state; _isReady flips only when
        // OnTeamUserStateChanged succeeds.
        GameSystem.Instance.NetworkProxy.ChangeTeamUserState(_roomID, !_isReady);
    }

    /// <summary>
    /// 换成自己拥有的下一辆坦克
    /// </summary>
    private void changeTank(GameObject go)
    {
        // The candidates are the keys of TankPartList in its enumeration order.
        List<int> tankIDs = new List<int>(GameSystem.Instance.PlayerInfo.TankPartList.Keys);
        int index = tankIDs.IndexOf(GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId) + 1;
        // Takes the key after the current tank and wraps to the first. Example: keys [3, 8, 12]
        // with current 12 give index 3, which wraps to 3. A current tank not in the keys gives
        // IndexOf -1 and index 0.
        GameSystem.Instance.NetworkProxy.ChangeEquippedTank(_roomID, tankIDs[index < tankIDs.Count ? index : 0]);
    }

    /// <summary>
    /// 切换到下一个难度（应答 ScChangeMatchMode）
    /// </summary>
    private void changeMode(GameObject go)
    {
        PVEDifficultyLevel difficultyLevel = GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurDifficultyLevel;
        // Advanced wraps to Simple; any other level asks for the next enum value. The stored
        // difficulty changes only when UpdateMatchModeInfo gets the reply.
        GameSystem.Instance.NetworkProxy.ChangeMatchMode(_roomID, _matchMode, difficultyLevel == PVEDifficultyLevel.Advanced ? PVEDifficultyLevel.Simple : difficultyLevel + 1);
    }

    private void invite(long userID)
    {
        PlayerInfo playerInfo = GameSystem.Instance.PlayerInfo;
        // Invites one user per call, sending this player's nickname, VIP level and equipped tank
        // along with the room's modes.
        GameSystem.Instance.NetworkProxy.InviteBattle(_roomID, new List<long> { userID }, playerInfo.PlayerBaseInfo.Nickname, _matchMode, _playModeType, playerInfo.PlayerBaseInfo.VIPLevel, playerInfo.CurrentEqquipmentTankId);
    }

    private void showDialog(string wordKey)
    {
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(wordKey.Translate(), DialogButtons.OK, null, true);
    }

    #endregion
}
