/*
 * Runs one battle's lifecycle. BeginLoadBattle switches to the battle state, shows the loading
 * screen and creates the battle controller. It loads any pending local map bundle while reporting
 * progress, then reports completion. Exits either remove another player or tear everything down.
 * DestroyBattleAndGotoLobby clears this level object, leaves the team and restores the lobby.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一场战斗的流程：加载战场、玩家退出、结束后回到大厅
/// </summary>
public class GameLevelInfo : GameLevelBaseInfo
{
    #region method

    /// <summary>
    /// 隐藏大厅，打开带对战名单的加载界面，建立战斗控制器，加载地图后告诉服务器本地已加载完成，
    /// 服务器随后推送 ScUserJoinBattle
    /// </summary>
    public override void BeginLoadBattle()
    {
        // The state switches to Battle before the lobby is hidden, so lobby-side code sees the
        // battle state.
        GameSystem.Instance.CurrentGameState = GameState.Battle;
        GameSystem.Instance.UIController.LobbyController.gameObject.SetActive(false);
        GameSystem.Instance.ExternalInteractionController.ExternalCaller.OnExitLobby();
        GameSystem.Instance.UIController.UILoadingController.UIBattleLoadingController.BeginLoading(TeamMatchedUserItemList);

        // The controller lives on its own new GameObject; teardown destroys that object.
        BattleController = new GameObject("BattleController").AddComponent<BattleController>();

        // Stays 0 when the current player is not in the match list.
        byte teamID = 0;
        TeamMatchedUserItem self = TeamMatchedUserItemList.Find(p => p.UserID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID);
        if (self != null)
        {
            teamID = self.UserTeam;
        }
        // 读本关已下载、还没读入的地图资源包（资源列表里的 "Map" + 地图 ID），进度报给服务器，读完再告诉服务器加载完成
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorText, resourseItemInfoList) =>
        {
            // Only the bundle named "Map" plus the map ID, e.g. "Map3" for map 3, that exists
            // locally and is not yet loaded.
            List<ResourseItemInfo> mapList = resourseItemInfoList.FindAll(p => p.ResourceName == "Map" + MapID && p.CurAssetLoadState != AssetLoadState.Loaded && p.IsLocalExist());
            // With nothing to load, completion is reported at once.
            if (mapList.Count == 0)
            {
                completeLoadBattle(teamID);
                return;
            }
            GameSystem.Instance.ResourseManager.WWWResourceManager.BeginLoadResource(mapList, (progress, resItemInfo) =>
            {
                // Progress is scaled to a whole percent, e.g. 0.5 sends 50; the cast drops the
                // fraction, so 0.999 sends 99.
                GameSystem.Instance.NetworkProxy.CsLodingSpeed((byte)(progress * 100), MapID);
            }, (isLoadSuccess) => completeLoadBattle(teamID));
        });
    }

    private void completeLoadBattle(byte teamID)
    {
        // A final 100 is sent first, so the server sees full progress even when no bundle needed
        // loading.
        GameSystem.Instance.NetworkProxy.CsLodingSpeed(100, MapID);
        // Sends the map, room, battle and team; the server answers with ScUserJoinBattle.
        GameSystem.Instance.NetworkProxy.CompleteLoadBattle(MapID, GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurRoomID, BattleID, teamID);
    }

    public override void OnUserExitGame(long uid, ScApplyExitGame.GameExitMode exitMode)
    {
        Logger.Log("玩家退出战斗：" + uid + "，方式：" + exitMode);
        // The current player's own exit ends the battle for this client; any other UID is only
        // removed from the field.
        if (uid == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
        {
            DestroyBattleAndGotoLobby();
        }
        else if (BattleController)
        {
            // Skipped when the controller is already gone.
            BattleController.RemovePlayer(uid);
        }
    }

    /// <summary>
    /// 销毁战斗界面和战场里的所有对象，清掉本场关卡信息，重新显示大厅；战斗结束后服务器已把玩家移出房间，本地也离开房间
    /// </summary>
    public override void DestroyBattleAndGotoLobby()
    {
        // 先隐藏再销毁：销毁要到帧末，本帧剩下的 Update 不能再用已经清掉的关卡信息
        if (GameBattleHubController)
        {
            GameBattleHubController.gameObject.SetActive(false);
            Object.Destroy(GameBattleHubController.gameObject);
        }
        if (BattleController)
        {
            BattleController.gameObject.SetActive(false);
            Object.Destroy(BattleController.gameObject);
        }
        GameSystem.Instance.UIController.UILoadingController.UIBattleLoadingController.EndLoading();

        // From here on CurGameLevelInfo is null, so the next battle starts from a new level
        // object.
        GameSystem.Instance.CurGameLevelInfo = null;
        GameSystem.Instance.CurrentGameState = GameState.Lobby;
        // Leaves the team locally, matching the server, which has already removed the player from
        // the room.
        GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.LeaveTeam();
        GameSystem.Instance.UIController.LobbyController.gameObject.SetActive(true);
        GameSystem.Instance.ExternalInteractionController.ExternalCaller.OnEnterLobby();
        // 战斗里的对话框（退出确认等）不带到大厅；回到大厅后执行战斗中排下的回调（天梯晋级的对话框等）
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ClearAllDialog();
        GameSystem.Instance.BattleCallbackLobbyManager.Execute();
    }

    #endregion
}
