/*
 * Turns the robot's turret toward another player found by ID. It completes once the turret is
 * aimed or the target is missing or dead, and otherwise each fixed step rotates the turret
 * container toward the target by a capped angle.
 */
using UnityEngine;

public class RobotFollowAimUser : RobotAIItem
{
	public long TargetUserID;

	//目标用户
	private UserBattleBaseInfo _targetUser;
	//获取目标用户,如果不存在, 重新获取
	public UserBattleBaseInfo TargetUser {
		get {
			if (_targetUser == null) {
				// Cached once found; while the lookup returns nothing it is retried on each
				// access.
				_targetUser = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(TargetUserID);
			}

			return _targetUser;
		}
	}
	private Vector3 _aimTarget;

	//不局限于特定角色对象, 只根据角色判定对应位置
	public Vector3 AimTarget {get {
			//当目标存在且存活时更新坐标
			if (TargetUser && TargetUser.FighterStatus.IsLive) {
				_aimTarget = TargetUser.PlayerContainer.position;
			}

			// Keeps the last live position, or Vector3.zero if the target was never seen alive.
			return _aimTarget;
		}}

	public RobotFollowAimUser()
	{
	}


	public override void FixedUpdate()
	{
		FixedUpdateAim();
		
		base.FixedUpdate();
	}

	public bool IsAimmed()
	{
		float angle = RobotAIManager.RobotPlayerBattleController.GetTurretAimRemainAngle(AimTarget);
		
		return RobotAIManager.RobotPlayerBattleController.IsTurretAimedTo(angle);
	}
	
	public void FixedUpdateAim()
	{
		if (TargetUser && TargetUser.FighterStatus.IsLive)
		{
			if (IsAimmed())
			{
				Complate();
			}
			else
			{
				var pc = RobotAIManager.RobotPlayerBattleController;
				var newRotation = Quaternion.LookRotation((AimTarget - pc.PlayerContainer.position).normalized);
				
				// RotateTowards takes this as degrees per step: a speed of 90 with a 0.02 s fixed
				// step turns at most 1.8 degrees.
				float maxDeltaRadian = TankMoveController.TurretRotateSpeed * Time.fixedDeltaTime;
				Quaternion rot = Quaternion.RotateTowards(pc.TankTurretContainer.rotation, newRotation, maxDeltaRadian);
				pc.TankTurretContainer.rotation = rot;
			}
		}
		else
		{
			Complate();
		}
	}
}
