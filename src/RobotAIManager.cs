/*
 * Drives one robot tank through its inherited AI list. Each Begin method clears the drag flag,
 * builds a step bound to this manager, stores it as RobotMoving, whose setter also adds it to the
 * list, and starts it. Several paths reset RobotMoving to null, but a step only leaves the list
 * when it completes or the list is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotAIManager : AIManager
{

	public RobotPlayerBattleController RobotPlayerBattleController = null;

    private RobotAIItem _robotMoving = null;
    public RobotAIItem RobotMoving
    {
        get { return _robotMoving; }
        // Setting null only forgets the step; it stays in AIList until it completes or AIList is
        // cleared.
        protected set
        {
            _robotMoving = value;
            if (value != null)
            {
                AIList.Add(value);
            }
        }
    }

	//获取信息
    public float GetTankCurrentMoveSpeed()
    {
        // Speed is nonzero only while an unfinished move list's current leg has its turret done
        // turning; a MoveSpeedTo of 500 gives 5.
        if (RobotMoving is RobotMoveList && !RobotMoving.IsComplate)
        {
            var robot = (RobotMoving as RobotMoveList).GetCurRobotMove();

            if (robot != null)
            {
                if (robot.IsTurretAimming)
                {
                    return 0.0f;
                }
                else
                {
                    return RobotPlayerBattleController.FighterStatus.CurrentTankStatusInfo.MoveSpeedTo  / 100.0f;
                }
            }
        }

        return 0.0f;
    }

    public float GetTankCurrentTurretRotateSpeed()
    {
        return TankMoveController.TurretRotateSpeed;
    }

	public bool IsControllable() {
		bool is_contollable = true;
		if (!RobotPlayerBattleController.FighterStatus.IsLive) {
			is_contollable = false;
		}
		
		return is_contollable;
	}

    public void BeginMove(List<Vector3> movePointList)
    {
        RobotPlayerBattleController.IsDraging = false;

        // Drops the previous step from the list so the old path is no longer updated.
        if (AIList.Contains(RobotMoving))
        {
            AIList.Remove(RobotMoving);
        }

        RobotMoveList robotMoveList = new RobotMoveList();

        // Init must run before Begin, because the list's queue is only built there.
        robotMoveList.Init(movePointList,this);
        robotMoveList.OnComplate = onMovePointListComplate;

        RobotMoving = robotMoveList;

        RobotMoving.Begin();
    }

    void onMovePointListComplate(IAI moveAI)
    {
        RobotMoving = null;
    }

	//瞄准目标坐标
    public void BeginAim(Vector3 aimForwordPos)
    {
        RobotPlayerBattleController.IsDraging = false;

        RobotTurretAimPos robotAim = new RobotTurretAimPos();

		robotAim.AimTarget = aimForwordPos;
		robotAim.RobotAIManager = this;

        RobotMoving = robotAim;

        RobotMoving.Begin();
    }

	//指定瞄准某个角色
    public void BeginAim(long aimUserID) {
		RobotPlayerBattleController.IsDraging = false;
		RobotFollowAimUser aim = new RobotFollowAimUser();

		aim.TargetUserID = aimUserID;
		aim.RobotAIManager = this;

		RobotMoving = aim;

		RobotMoving.Begin();
    }

	//停止瞄准某个角色
	public void StopAimUser() {
		RobotMoving = null;
	}

    public void Stop(Vector3 pos,Vector3 bottomForwardPos, Vector3 turretForwardPos)
    {
        // A running move list is redirected toward the drag point; any other step is discarded and
        // replaced by a stop step that places the tank at once.
        if (RobotMoving is RobotMoveList)
        {
            var robotMoveList = RobotMoving as RobotMoveList;
            robotMoveList.BeginDragTo(pos, bottomForwardPos, turretForwardPos);
        }
        else
        {
            RobotMoving = null;
            AIList.Clear();

            RobotStopMove stopMove = new RobotStopMove();

            stopMove.TankTargetPos = pos;
            stopMove.TankTargetBottomForwardPos = bottomForwardPos;
            stopMove.TankTargetTurretForwardPos = turretForwardPos;
            stopMove.RobotAIManager = this;

            AIList.Add(stopMove);

            stopMove.Begin();
        }

    }

	//死亡
	public void OnDead() {
		RobotMoving = null;
		// Stops every step without calling their completion callbacks.
		AIList.Clear();
	}

}
