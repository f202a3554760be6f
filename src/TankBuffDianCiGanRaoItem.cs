/*
 * Buff that sets IsMapDistubed on its player while shown, but only when that player is the local
 * user; ending it clears the flag on whichever player is found.
 */
using UnityEngine;

public class TankBuffDianCiGanRaoItem : TankBuffItem
{

	public TankBuffDianCiGanRaoItem () : base()
	{
	}

	public override void BeginShowBuff(){
		Logger.Log ("开始被电磁干扰。");
		var player = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer (UserID);
		if (player && player.UserID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID) {
			player.IsMapDistubed = true;
		}
		base.BeginShowBuff ();
	}

	public override void EndShowBuff(){
		var player = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer (UserID);

		if (player) {
			player.IsMapDistubed = false;
		}
		base.EndShowBuff ();
	}

}
