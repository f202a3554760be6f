/*
 * Parses the server's reply to a begin-team-match request and hands it to the team UI. ReadData
 * always creates a MatchModeInfo but fills mode and wait time only on success, so on failure the
 * handler receives default values. Execut stamps LastTime, ends the start menu's wait-loading
 * task, then calls the team controller.
 */
using System;


/// <summary>
/// 开始 队伍 匹配的应答
/// </summary>
public class ScBeginTeamMatch : NetMessageCommand
{
    /// <summary>
    /// 匹配是否成功
    /// </summary>
    private bool _isSucceed;
    /// <summary>
    /// 匹配模式 信息 ，如匹配时间，模式等
    /// </summary>
    private MatchModeInfo _matchModeInfo;

    public override void ReadData()
    {
        base.ReadData();
        _matchModeInfo = new MatchModeInfo();
        _isSucceed = ReadBool();
        if (_isSucceed)
        {
           _matchModeInfo.MatchMode = (MatchMode) ReadInt();
            _matchModeInfo.MatchWaitTime = ReadInt();
        }
    }
    /// <summary>
    /// Shared with ScTeamMatchComplete, which compares its own receive time against this one and
    /// delays a match result that arrives within 1000 ms of this reply.
    /// </summary>
    public static System.DateTime LastTime = System.DateTime.Now;
    public override bool Execut()
    {
        LastTime = System.DateTime.Now;
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();
        if (GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.isQuickStart)
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamBaseController.OnReceiveBeginTeamMatch(_isSucceed, _matchModeInfo.MatchWaitTime, _matchModeInfo);
        }
        else
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamBaseController.OnReceiveBeginTeamMatch(_isSucceed, _matchModeInfo.MatchWaitTime, _matchModeInfo);
        }
        return true;
    }
}
