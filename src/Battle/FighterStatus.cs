/*
 * Holds one fighter's state in battle: a player, a monster or a base. Create fills identity from
 * the match list, or for monsters from the defense wave preview. SetFighterInfo then applies the
 * server's tank, HP and movement values and derives alive or dead. Other members answer team and
 * identity questions, and the stop helpers reset movement and turret state.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗中一个玩家（或怪物、基地）的状态：匹配时的资料加上战斗中的属性和行动
/// </summary>
public class FighterStatus
{
    #region field attribute

    /// <summary>
    /// These two are built on first read through their properties, so callers never see null.
    /// </summary>
    private UserPropsInfo _userPropsInfo;
    private TankStatusInfo _currentTankStatusInfo;

    public long UserID { get; set; }

    /// <summary>
    /// 队伍编号
    /// </summary>
    public byte TeamID { get; set; }

    public string UserNickName { get; set; }

    public string LegionName { get; set; }

    public string PlatformName { get; set; }

    public PlayerType PlayerType { get; set; }

    public int TankTemplateID { get; set; }

    public int TankResTemplateID { get; set; }

    public LiveMode LiveMode { get; set; }

    /// <summary>
    /// 匹配名单（怪物是守卫荣耀的预告）给的技能及可用次数
    /// </summary>
    public List<MatchedUserSkillInfo> MatchedUserSkillInfoList { get; set; } = new List<MatchedUserSkillInfo>();

    /// <summary>
    /// 最后一次击杀这个玩家的人
    /// </summary>
    public UserBattleBaseInfo LastKiller { get; set; }

    public UserPropsInfo UserPropsInfo
    {
        // Created the first time it is read.
        get { return _userPropsInfo ?? (_userPropsInfo = new UserPropsInfo()); }
    }

    public TankStatusInfo CurrentTankStatusInfo
    {
        get { return _currentTankStatusInfo ?? (_currentTankStatusInfo = new TankStatusInfo()); }
    }

    public bool IsLive
    {
        get { return LiveMode == LiveMode.Live; }
    }

    /// <summary>
    /// 是否当前玩家自己
    /// </summary>
    public bool IsCurrentPlayer
    {
        // Compares with the UID of the logged-in player.
        get { return UserID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID; }
    }

    #endregion

    #region method

    /// <summary>
    /// 用匹配名单里的资料建立；不在名单里的怪物用守卫荣耀预告的同坦克怪物的名字、队伍、类型和技能，基地只有 UID
    /// </summary>
    public static FighterStatus Create(long userID, int tankTemplateID)
    {
        FighterStatus fighterStatus = new FighterStatus();
        fighterStatus.UserID = userID;
        // The match list is searched first; only UIDs not found there are treated as monsters.
        TeamMatchedUserItem matchedUser = GameSystem.Instance.CurGameLevelInfo.TeamMatchedUserItemList.Find(p => p.UserID == userID);
        if (matchedUser != null)
        {
            fighterStatus.TeamID = matchedUser.UserTeam;
            fighterStatus.UserNickName = matchedUser.UserNickName;
            fighterStatus.LegionName = matchedUser.LegionName;
            fighterStatus.PlatformName = matchedUser.StrPlatformName;
            fighterStatus.PlayerType = matchedUser.PlayerType;
            // The list reference is shared with the match entry, not copied, so changes show in
            // both.
            fighterStatus.MatchedUserSkillInfoList = matchedUser.MatchedUserSkillInfoList;
        }
        else
        {
            // Set before the wave lookup, so a fighter with no matching wave entry stays a Monster
            // that holds only its UID.
            fighterStatus.PlayerType = PlayerType.Monster;
            // The wave manager is asked by tank template, not by UID, so monsters on the same tank
            // get the same name, team and skills.
            DefenseWaveMonsterItem monster = GameSystem.Instance.CurGameLevelInfo.DefenseWaveManager.TakeWaveMonster(tankTemplateID);
            if (monster != null)
            {
                fighterStatus.TeamID = monster.UserTeam;
                fighterStatus.UserNickName = monster.UserNickName;
                fighterStatus.PlayerType = monster.PlayerType;
                fighterStatus.MatchedUserSkillInfoList = monster.MatchedUserSkillInfoList;
            }
        }
        return fighterStatus;
    }

    /// <summary>
    /// 用服务器的战斗数据更新坦克、位置和生命
    /// </summary>
    public void SetFighterInfo(UserFighterInfo userFighterInfo)
    {
        TankTemplateID = userFighterInfo.TankTemplateID;
        TankResTemplateID = userFighterInfo.TankResTemplateID;
        // UserPropsInfo builds itself if needed, so these writes work on a fresh status.
        UserPropsInfo.CurrentHP = userFighterInfo.CurrentHP;
        UserPropsInfo.HPMax = userFighterInfo.UserMaxHP;
        UserPropsInfo.MovementSpeedMax = userFighterInfo.MoveSpeed;
        UserPropsInfo.AttackDistance = userFighterInfo.AttackDistance;
        CurrentTankStatusInfo.TankActionMode = userFighterInfo.TankActionMode;
        CurrentTankStatusInfo.BottomRotateSpeed = userFighterInfo.BottomRotateSpeed;
        CurrentTankStatusInfo.TurretYRotateSpeedTo = userFighterInfo.TurretYRotateSpeedTo;
        // HP of zero or less marks the fighter dead, e.g. 0 HP gives Dead and 1 HP gives Live.
        LiveMode = userFighterInfo.CurrentHP > 0 ? LiveMode.Live : LiveMode.Dead;
    }

    public string GetUserNickName()
    {
        return UserNickName;
    }

    /// <summary>
    /// 是否和当前玩家同一队
    /// </summary>
    public bool IsSameTeam()
    {
        // Needs the current player's status to be in AllFighters, since CurrentPlayerStatus is
        // looked up there by UID.
        return TeamID == GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.TeamID;
    }

    public bool IsJoinLeigon()
    {
        return !string.IsNullOrEmpty(LegionName);
    }

    public void StopMove()
    {
        // Resets the movement mode, the target speed and the hull turn speed together; the turret
        // is left to StopTurretRotate.
        CurrentTankStatusInfo.TankActionMode = TankActionMode.Mode1_Stop;
        CurrentTankStatusInfo.MoveSpeedTo = 0;
        CurrentTankStatusInfo.BottomRotateSpeed = 0;
    }

    /// <summary>
    /// 炮塔停在它现在要转到的角度
    /// </summary>
    public void StopTurretRotate()
    {
        UserBattleBaseInfo player = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(UserID);
        // Unity's object checks also reject destroyed players or turrets, so the status is left
        // unchanged then.
        if (player && player.TankTurretContainer)
        {
            // Stores the turret's current world yaw in degrees, 0 to 360 as eulerAngles gives it,
            // so the turret has nowhere further to turn.
            CurrentTankStatusInfo.TurretYRotateSpeedTo = player.TankTurretContainer.eulerAngles.y;
        }
    }

    #endregion
}
