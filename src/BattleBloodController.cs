/*
 * Creates 3D blood bars for other players and, on each update call, gives each fully built
 * player's bar its rank by how far that player lies ahead of the local camera. A bar is a clone of
 * the ProgressBloodBarItem game parameter carrying a BloodState3D, tied to a UIPanel added on the
 * player's tank mesh object.
 */
using UnityEngine;
using System.Linq;

public class BattleBloodController: MonoBehaviour {

	public void Init() {
	}

	public void CreateBloodBar(OtherPlayerBattleController player) {
		create3DBloodBar(player);
	}

	private void create3DBloodBar(OtherPlayerBattleController player) {
		var prefab = Extensions.GetGameParam(this.transform, "ProgressBloodBarItem");
		var go = Instantiate(prefab) as GameObject;

		if (player is OtherPlayerBattleController) {

			var panel = player.TransformTankMeshRender.gameObject.AddComponent<UIPanel>();
			player.BloodState3D = go.AddComponent<BloodState3D>();
			player.BloodState3D.Player = player;
			player.BloodState3D.UIPanel = panel;
			player.BloodState3D.Init();
		}

			
	}

	public void UpdateBloodPos() {
		var curPlayerForward = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.CamController.transform.forward;

		// The comparison puts y's distance against x's, so under an ascending sort the player
		// farthest along the camera forward gets index 0.
		var sortPlayerList = GameSystem.Instance.CurGameLevelInfo.BattleController.OtherPlayerBattleControllerList
			.SortByCustom( (x,y)=>getCamHDis(y, curPlayerForward).CompareTo(getCamHDis(x, curPlayerForward)));


		for (int index = 0; index < sortPlayerList.Count(); index ++) {
			var player = sortPlayerList[index];
			if (player.IsPlayerBuildAllComplated) {
				player.BloodState3D.UpdateBlood(index);
			}
		}
	}

	//计算距离人物的水平距离
	private float getCamHDis(UserBattleBaseInfo user, Vector3 curPlayerForward) {
		float dis = 0;
		if (user.IsPlayerBuildAllComplated) {
			float angle = Vector3.Angle(curPlayerForward, user.PlayerContainer.position - GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.PlayerContainer.position);
			// Cosine of the angle times the distance is the offset projected on the forward axis:
			// at 60° and 10 units it gives 5, players behind give negative values, and unbuilt
			// players give 0.
			dis = Mathf.Cos(angle / 180.0f * Mathf.PI) * Vector3.Distance(user.PlayerContainer.position, GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.PlayerContainer.position);
		}
		return dis;
	}

}
