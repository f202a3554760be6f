/*
 * Handles spectating after the current player dies. BeginSpectatorMode sets the flag, shows the
 * spectator UI and picks a teammate. ChangeSpectatorPlayer cycles through live, fully built
 * teammates. SetSpectatorPlayer points the camera and HUD at the chosen player. Passing the
 * current player to it leaves spectator mode and still refocuses on them.
 */
using System.Collections.Generic;

/// <summary>
/// 观战：当前玩家死亡后跟随一名活着的队友观看
/// </summary>
public class SpectatorManager
{
    #region field attribute

    private bool _isSpectatorMode;
    private UserBattleBaseInfo _spectatorPlayer;

    public bool IsSpectatorMode
    {
        get { return _isSpectatorMode; }
    }

    /// <summary>
    /// 正在被观战的玩家
    /// </summary>
    public UserBattleBaseInfo SpectatorPlayer
    {
        get { return _spectatorPlayer; }
    }

    #endregion

    #region method

    /// <summary>
    /// 开始观战：跟随第一名活着的队友，显示切换视角按钮
    /// </summary>
    public void BeginSpectatorMode()
    {
        _isSpectatorMode = true;
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetSpectatorUIVisible(true);
        ChangeSpectatorPlayer();
    }

    /// <summary>
    /// 切换到下一名活着的队友
    /// </summary>
    public void ChangeSpectatorPlayer()
    {
        List<OtherPlayerBattleController> watchableList = GameSystem.Instance.CurGameLevelInfo.BattleController.OtherPlayerBattleControllerList
            .FindAll(p => p.IsPlayerBuildAllComplated && p.FighterStatus.IsLive && p.FighterStatus.IsSameTeam());
        // When no teammate can be watched, the current spectator target is left as it is.
        if (watchableList.Count > 0)
        {
            // IndexOf gives -1 when the watched player is null or no longer in the list, so (-1 +
            // 1) % n picks the first. Otherwise it moves one on and wraps: with 3 watchable
            // teammates, index 2 goes to 0.
            int index = watchableList.IndexOf(_spectatorPlayer as OtherPlayerBattleController);
            SetSpectatorPlayer(watchableList[(index + 1) % watchableList.Count]);
        }
    }

    /// <summary>
    /// 观看一名玩家：镜头跟随他，战斗界面显示他的名字和生命。给的是当前玩家自己时结束观战
    /// </summary>
    public void SetSpectatorPlayer(UserBattleBaseInfo player)
    {
        CurrentPlayerBattleController currentPlayer = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController;
        _spectatorPlayer = player;
        if (player == currentPlayer)
        {
            _isSpectatorMode = false;
            _spectatorPlayer = null;
        }
        // The camera and HUD are updated with player even when it is the current player, so the
        // view returns to them.
        currentPlayer.CamController.BuildCamTarget(player);

        GameBattleHubController hub = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController;
        hub.UpdateBattlePlayerName(player.FighterStatus.GetUserNickName());
        hub.UpdateBattlePlayerHPInfo(player.FighterStatus.UserPropsInfo.CurrentHP, player.FighterStatus.UserPropsInfo.HPMax);
        foreach (OtherPlayerBattleController other in GameSystem.Instance.CurGameLevelInfo.BattleController.OtherPlayerBattleControllerList)
        {
            if (other.BloodState3D)
            {
                other.BloodState3D.UpdateSpectatorInfo();
            }
        }
    }

    /// <summary>
    /// 是否正在观看这名玩家
    /// </summary>
    public bool IsSpectateUser(UserBattleBaseInfo player)
    {
        return _isSpectatorMode && _spectatorPlayer == player;
    }

    #endregion
}
