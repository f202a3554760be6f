/*
 * Holds the player's current room state and updates it from server replies, then hands each change
 * to the team screen, the matching screen or the level info that loads the battle. A room ID above
 * zero means the player is in a team. Create and join replies set the room and empty the member
 * list. Refresh replies replace the list, and leaving sets the room back to 0. Joining by invite
 * takes three steps: OnInvitedToJoinTeam stores the modes when the player accepts, CheckJoinTeam
 * sends the request, and OnReceiveJoinTeam builds the team screen from those stored modes.
 * onExistTeamSuc is consumed once, on the next successful exit.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家的队伍（房间）信息：所在房间、匹配模式、战斗模式、难度、队员、加入方式、被邀请的房间，
/// 以及匹配完成后的对战名单。收到服务器的应答后更新，再交给队伍界面、匹配界面或战斗
/// </summary>
public class PlayerTeamBaseInfo
{
    #region field attribute

    /// <summary>
    /// Zero means no room; IsInTeam tests for a value above 0, and LeaveTeam writes 0 back.
    /// </summary>
    private int _curRoomID;
    private MatchMode _curTeamMatchMode;
    private PlayModeType _curTeamPlayerModeType;
    private PVEDifficultyLevel _curDifficultyLevel;
    /// <summary>
    /// Replaced with a new list rather than cleared, so a list fetched earlier through TeamUserList
    /// keeps its old contents.
    /// </summary>
    private List<TeamUserItem> _teamUserList = new List<TeamUserItem>();
    private InviteListMode _joinType;
    /// <summary>
    /// Set when an invite arrives and reset to 0 by every join reply, whether it succeeds or fails.
    /// </summary>
    private int _invitingRoomID;
    private List<TeamMatchedUserItem> _teamMatchedUserItemList = new List<TeamMatchedUserItem>();

    /// <summary>
    /// 是否快速开始
    /// </summary>
    public bool isQuickStart;

    /// <summary>
    /// 成功退出当前队伍后执行一次（参数为退出结果），用于退出后再进入别的模式
    /// </summary>
    public Action<int> onExistTeamSuc;

    /// <summary>
    /// 所在房间 ID，不在队伍中时为 0
    /// </summary>
    public int CurRoomID
    {
        get { return _curRoomID; }
    }

    public bool IsInTeam
    {
        get { return _curRoomID > 0; }
    }

    public MatchMode CurTeamMatchMode
    {
        get { return _curTeamMatchMode; }
        set { _curTeamMatchMode = value; }
    }

    public PlayModeType CurTeamPlayerModeType
    {
        get { return _curTeamPlayerModeType; }
        set { _curTeamPlayerModeType = value; }
    }

    public PVEDifficultyLevel CurDifficultyLevel
    {
        get { return _curDifficultyLevel; }
    }

    /// <summary>
    /// 队员列表（包括队长）
    /// </summary>
    public List<TeamUserItem> TeamUserList
    {
        get { return _teamUserList; }
    }

    /// <summary>
    /// 加入队伍的途径
    /// </summary>
    public InviteListMode JoinType
    {
        get { return _joinType; }
        set { _joinType = value; }
    }

    /// <summary>
    /// 邀请自己（或招募）的房间
    /// </summary>
    public int InvitingRoomID
    {
        get { return _invitingRoomID; }
        set { _invitingRoomID = value; }
    }

    /// <summary>
    /// 匹配完成后的对战名单
    /// </summary>
    public List<TeamMatchedUserItem> TeamMatchedUserItemList
    {
        get { return _teamMatchedUserItemList; }
    }

    /// <summary>
    /// Looked up through the global singleton on every access; no reference is kept here.
    /// </summary>
    private MainMenuController MainMenuController
    {
        get { return GameSystem.Instance.UIController.LobbyController.MainMenuController; }
    }

    #endregion

    #region method

    /// <summary>
    /// 以当前的战斗模式和匹配模式初始化队伍界面（在创建房间或开始匹配之前调用）
    /// </summary>
    public void InitTeamBaseController()
    {
        // Reads the stored fields, so the modes must already be set. On a join they were stored
        // when the invite was accepted.
        MainMenuController.TeamBaseController.InitTeamBase(_curTeamPlayerModeType, _curTeamMatchMode);
    }

    /// <summary>
    /// 申请加入房间，已在此房间中时不再申请
    /// </summary>
    public void CheckJoinTeam(int roomID)
    {
        // Example: already in room 5, a request for room 5 only logs, while a request for room 7
        // shows the loading wait and sends JoinTeam.
        if (IsInTeam && _curRoomID == roomID)
        {
            Logger.Log("已在队伍 " + roomID + " 中");
            return;
        }
        MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
        GameSystem.Instance.NetworkProxy.JoinTeam(roomID);
    }

    /// <summary>
    /// 创建房间的应答：成功则记下房间并交给队伍界面，失败则提示
    /// </summary>
    public void OnCreateRoomComplate(bool isSuccess, int roomID, MatchMode matchMode, PlayModeType playModeType, PVEDifficultyLevel difficultyLevel)
    {
        // 创建房间前打开的等待提示在此结束
        MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();
        // On failure no stored field changes; only the dialog with result 0 is shown.
        if (!isSuccess)
        {
            showFailedDialog("CreateRoomFailed", 0);
            return;
        }
        _curRoomID = roomID;
        _curTeamMatchMode = matchMode;
        _curTeamPlayerModeType = playModeType;
        _curDifficultyLevel = difficultyLevel;
        // Starts empty; the members arrive later through OnRefreshTeamInfo.
        _teamUserList = new List<TeamUserItem>();
        MainMenuController.TeamBaseController.OnEnterTeam(roomID);
    }

    /// <summary>
    /// 加入队伍的应答（result 为 1 时成功），失败时提示
    /// </summary>
    public void OnReceiveJoinTeam(int result, int roomID, byte roomType)
    {
        // Cleared before the result check, so a failed join also drops the pending invite.
        _invitingRoomID = 0;
        if (result != 1)
        {
            showFailedDialog("JoinTeamFailed", result);
            return;
        }
        // Only the room ID comes from this reply; the match and play modes are the ones stored
        // before joining.
        _curRoomID = roomID;
        _teamUserList = new List<TeamUserItem>();
        // 房间的模式来自邀请
        InitTeamBaseController();
        MainMenuController.TeamBaseController.OnEnterTeam(roomID);
    }

    /// <summary>
    /// 队员变化：整张名单替换旧的
    /// </summary>
    public void OnRefreshTeamInfo(int roomID, List<TeamUserItem> userList)
    {
        // The room ID is taken from the refresh as well, so this also sets the in-team state.
        _curRoomID = roomID;
        _teamUserList = userList;
        MainMenuController.TeamBaseController.OnRefreshTeamInfo(userList);
    }

    /// <summary>
    /// 被别人邀请加入房间：询问玩家，同意则申请加入
    /// </summary>
    public void OnInvitedToJoinTeam(int roomID, long invitorUserID, string invitorUserName, MatchMode matchMode, PlayModeType playModeType, int vipLevel, int tankTemplateID)
    {
        _invitingRoomID = roomID;
        // The inviter's name is inserted into the translated template.
        string text = string.Format("InvitedToJoinTeam".Translate(), invitorUserName);
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(text, "TiShi".Translate(), DialogButtons.YesNo, (dlgResult) =>
        {
            if (dlgResult == DialogResult.Yes)
            {
                // The modes are stored only when the player picks Yes; answering No leaves the
                // current modes and _invitingRoomID as they are.
                _curTeamMatchMode = matchMode;
                _curTeamPlayerModeType = playModeType;
                CheckJoinTeam(roomID);
            }
        }, true);
    }

    /// <summary>
    /// 退出队伍的应答：成功则离开房间，并执行一次 onExistTeamSuc
    /// </summary>
    public void OnExitTeamLobby(bool isSuccess, int result)
    {
        if (!isSuccess)
        {
            Logger.Log("退出队伍失败，结果：" + result);
            return;
        }
        LeaveTeam();
        // The callback is moved to a local and the field cleared before running it. It therefore
        // runs at most once, and a callback assigned while it runs is kept for the next exit.
        Action<int> onExist = onExistTeamSuc;
        onExistTeamSuc = null;
        onExist.Execute(result);
    }

    /// <summary>
    /// 切换匹配模式的应答（isSucceed 为 1 时成功）
    /// </summary>
    public void UpdateMatchModeInfo(int isSucceed, int roomID, MatchMode matchMode, PlayModeType playModeType, byte difficultyLevel)
    {
        if (isSucceed != 1)
        {
            Logger.Log("切换匹配模式失败，结果：" + isSucceed);
            return;
        }
        _curRoomID = roomID;
        _curTeamMatchMode = matchMode;
        _curTeamPlayerModeType = playModeType;
        // The byte from the reply is cast straight to the difficulty enum; the team screen is then
        // rebuilt with the new modes.
        _curDifficultyLevel = (PVEDifficultyLevel)difficultyLevel;
        MainMenuController.TeamBaseController.InitTeamBase(playModeType, matchMode);
    }

    /// <summary>
    /// 匹配完成：记下对战名单，结束匹配界面，按服务器给的匹配模式交给战斗开始加载
    /// </summary>
    public void OnTeamMatchSuccess(int mapID, MatchMode matchMode, int difficultyLevel, int battleID, List<TeamMatchedUserItem> userList, List<int> sceneItemList)
    {
        // The int difficulty is cast to the enum and kept here as well as in the level info.
        _curDifficultyLevel = (PVEDifficultyLevel)difficultyLevel;
        // The same list object is shared with the level info below.
        _teamMatchedUserItemList = userList;
        MainMenuController.TeamMatchingController.OnTeamMatchSuccess();

        // The map, battle, mode, difficulty and matched list are all set on the shared level info
        // before BeginLoadBattle is called.
        GameLevelBaseInfo gameLevelInfo = GameSystem.Instance.CurGameLevelInfo;
        gameLevelInfo.MapID = mapID;
        gameLevelInfo.BattleID = battleID;
        gameLevelInfo.MatchMode = matchMode;
        gameLevelInfo.PVEDifficultyLevel = _curDifficultyLevel;
        gameLevelInfo.TeamMatchedUserItemList = userList;
        gameLevelInfo.BeginLoadBattle();
    }

    /// <summary>
    /// 离开房间（退出、被踢出或战斗结束），队伍界面随之关闭
    /// </summary>
    public void LeaveTeam()
    {
        // Resetting to 0 makes IsInTeam false before the team screen reacts. Its OnNavigatedFrom
        // therefore sends no second exit request.
        _curRoomID = 0;
        _teamUserList = new List<TeamUserItem>();
        MainMenuController.TeamBaseController.OnLeaveTeam();
    }

    /// <summary>
    /// Logs the key with the result code, then shows the translated key text in an OK dialog.
    /// </summary>
    private void showFailedDialog(string wordKey, int result)
    {
        Logger.Log(wordKey + "，结果：" + result);
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(wordKey.Translate(), DialogButtons.OK, null, true);
    }

    #endregion
}
