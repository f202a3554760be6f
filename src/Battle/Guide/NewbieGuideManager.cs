using System.Collections.Generic;

/// <summary>
/// The new player's guide: how far the player has come, the guide steps already triggered, and
/// the guide battle (also replayed as battle teaching) with its controllers.
/// </summary>
public class NewbieGuideManager
{
    #region field attribute

    private bool _isOpenBattleTeaching;
    private int _hasCompletedStatus;
    private List<int> _guidedIndexList = new List<int>();
    private NewbieGuideBattleController _newbieGuideBattleController;
    private NewbieGuideBattleMapController _newbieGuideBattleMapController;
    private LogController _logController = new LogController();

    /// <summary>
    /// The player chose to replay the guide battle as battle teaching.
    /// </summary>
    public bool IsOpenBattleTeaching
    {
        get { return _isOpenBattleTeaching; }
        set { _isOpenBattleTeaching = value; }
    }

    /// <summary>
    /// The battle is the new player's guide battle: the virtual match made for a new player, and
    /// not a replay chosen as battle teaching.
    /// </summary>
    public bool IsNewbieGuide
    {
        get
        {
            return !_isOpenBattleTeaching
                   && GameSystem.Instance.CurGameLevelInfo.MatchMode == MatchMode.VirtualNewMatch;
        }
    }

    /// <summary>
    /// The guide status the player has completed (a GuideStatus value).
    /// </summary>
    public int HasCompletedStatus
    {
        get { return _hasCompletedStatus; }
        set { _hasCompletedStatus = value; }
    }

    /// <summary>
    /// The guide steps already triggered (GuideStatus values).
    /// </summary>
    public List<int> GuidedIndexList
    {
        get { return _guidedIndexList; }
    }

    /// <summary>
    /// The players of the guide battle: the matched roster of the battle, robots included.
    /// </summary>
    public List<TeamMatchedUserItem> UserTeamList
    {
        get { return GameSystem.Instance.CurGameLevelInfo.TeamMatchedUserItemList; }
    }

    /// <summary>
    /// The tank (t_player_tank_templete id) the player drives in the guide battle: the player's
    /// own tank in the roster.
    /// </summary>
    public int NewbieGuideTankID
    {
        get
        {
            return UserTeamList.Find(p => p.UserID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID).TankTemplateID;
        }
    }

    public NewbieGuideBattleController NewbieGuideBattleController
    {
        get { return _newbieGuideBattleController; }
        set { _newbieGuideBattleController = value; }
    }

    public NewbieGuideBattleMapController NewbieGuideBattleMapController
    {
        get { return _newbieGuideBattleMapController; }
        set { _newbieGuideBattleMapController = value; }
    }

    public LogController LogController
    {
        get { return _logController; }
    }

    #endregion
}
