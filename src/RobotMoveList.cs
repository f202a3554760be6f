/*
 * Follows a list of points as a queue of RobotMove legs, one per point after the first, and runs
 * only the head leg each frame. Each leg's completion dequeues it and starts the next, and the
 * last one clears the drag flag and completes the list. BeginDragTo rebuilds the queue from the
 * tank's position along a path that joins the old route near the drag point.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class RobotMoveList : RobotAIItem
{
    private List<Vector3> _targetList = new List<Vector3>();
     
    public Queue<RobotMove> CurrentMoveItemList = null;

	public RobotMoveList()
	{
	}

	public void Init(List<Vector3> targetList,RobotAIManager robotAIManger)
	{
		RobotAIManager = robotAIManger;

		setMovePosList(targetList);
        
	}
	
	private void setMovePosList(List<Vector3> targetList)
	{
		_targetList = targetList;
		CurrentMoveItemList = new Queue<RobotMove>();

		RobotAIManager.RobotPlayerBattleController.ShowMoveTargetList(targetList);

		if (_targetList != null && _targetList.Count > 0)
		{
			//校正第一个坐标
			Vector3 pos0 = _targetList[0];
			float distance = Vector3.Distance(pos0, RobotAIManager.RobotPlayerBattleController.UserRigidbody.position);
			// A tank more than 2 units from the first point is snapped onto it before the legs
			// start.
			if (distance > 2f) {
				RobotAIManager.RobotPlayerBattleController.UserRigidbody.position = pos0;
			}

			// Starts at 1 because point 0 is the starting position: 4 points give 3 legs.
			for (int index = 1; index < _targetList.Count; index++)
			{
				RobotMove robotMove = new RobotMove();

				robotMove.MoveTarget = _targetList[index];
				robotMove.RobotAIManager = RobotAIManager;
				robotMove.OnComplate = onMoveComplate;
                
				CurrentMoveItemList.Enqueue(robotMove);
			}

		}
	}

	void onMoveComplate(IAI robotMove)
	{
		CurrentMoveItemList.Dequeue();
		if (CurrentMoveItemList.Count > 0)
		{
			var curRobotMove = CurrentMoveItemList.Peek();
			curRobotMove.Begin();
		}
		else
		{
			RobotAIManager.RobotPlayerBattleController.IsDraging = false;
			Complate();
		}
	}
    
	public override void Begin()
	{
		if (CurrentMoveItemList.Count > 0)
		{
			var curRobotMove = CurrentMoveItemList.Peek();
			curRobotMove.Begin();
		}
		else
		{
			// With fewer than two points there is no leg, so the list finishes at once.
			Complate();
		}

		base.Begin();
	}

    public void BeginDragTo(Vector3 pos, Vector3 bottomForwardPos, Vector3 turretForwardPos)
    {
        List<Vector3> posList = new List<Vector3>();

		//一次清理掉原有的操作
		posList.Add(RobotAIManager.RobotPlayerBattleController.PlayerContainer.position);

		List<Vector3> dragPosList = getNeedDragToPointList(pos);

		RobotAIManager.RobotPlayerBattleController.ShowMoveTargetList(dragPosList);

        setMovePosList(dragPosList);
        RobotAIManager.RobotPlayerBattleController.IsDraging = true;


        // The new first leg is started here because this path does not go through Begin again. A
        // drag that leaves no leg finishes the list, as the last leg's completion would.
        if (CurrentMoveItemList.Count > 0)
        {
			var curRobotMove = CurrentMoveItemList.Peek();
			curRobotMove.Begin();
        }
        else
        {
			RobotAIManager.RobotPlayerBattleController.IsDraging = false;
			Complate();
        }
    }

    /// <summary>
    /// 将在最近的两点生成新的坐标
    /// </summary>
    /// <param name="dragToPos"></param>
    /// <returns></returns>
    private List<Vector3> getNeedDragToPointList(Vector3 dragToPos)
    {
		//为了避免在当前坐标和最终坐标形成弧度,首先添加一个当前坐标
        var posList = new List<Vector3>();
		posList.Add(RobotAIManager.RobotPlayerBattleController.PlayerContainer.position);
        
		var disList = new List<DragItemInfo>();
		for (int index = 1; index < _targetList.Count; index++)
		{
			// Twice the triangle's area over the segment length is the drag point's distance from
			// the line through the segment.
			float triangleArea = GameSystem.Instance.CommonService.GetTriangleArea(_targetList[index - 1], _targetList[index], dragToPos);
			float height = triangleArea * 2 / Vector3.Distance(_targetList[index - 1], _targetList[index]);

			disList.Add(new DragItemInfo(){
				Index = index, 
				Distance = height,
			});
		}

		// Index names the nearest segment by its end point, meaning the segment from point Index-1
		// to Index.
		int targetInsertIndex = disList.SortByCustom(
			(x,y)=>x.Distance.CompareTo(y.Distance)
		).FirstOrDefault().Index;
        

		// Pending legs include the current one, so this is the point being driven to: 5 points
		// with 3 legs left gives 2.
		int curIndex = _targetList.Count - CurrentMoveItemList.Count;
		//当前正在移动的

		if (targetInsertIndex == curIndex || targetInsertIndex == curIndex - 1) {
			float distance = Vector3.Distance(dragToPos, RobotAIManager.RobotPlayerBattleController.PlayerContainer.position);
			if (distance > 5) {
				posList.Add(dragToPos);
			}
		} else if (targetInsertIndex < curIndex) {
			// Back along the route: curIndex 4 and segment 2 add points 3 and 2 before the drag
			// point.
			for (int index = curIndex - 1; index >= targetInsertIndex; index--) {
				posList.Add(_targetList[index]);
			}
			posList.Add(dragToPos);
		} else if (targetInsertIndex > curIndex) {
			// Forward along the route: curIndex 2 and segment 4 add points 2 and 3 before the drag
			// point.
			for (int index = curIndex; index < targetInsertIndex; index++) {
				posList.Add(_targetList[index]);
			}
			posList.Add(dragToPos);
		}

        return posList;
    }

    private class DragItemInfo
    {
        public int Index = 0;
        public float Distance = 0.0f;
    }

	public RobotMove GetCurRobotMove() {
		RobotMove robotMove = null;
		if (CurrentMoveItemList.Count > 0)
		{
			robotMove = CurrentMoveItemList.Peek();
		}
		return robotMove;
	}

	public override void FixedUpdate() {
		var robotMove = GetCurRobotMove();
		if (robotMove != null)
		{
			robotMove.FixedUpdate();
		}
		
		base.FixedUpdate();
	}
	
	public override void Update() {
		var robotMove = GetCurRobotMove();
		if (robotMove != null)
		{
			robotMove.Update();
		}
		
		base.Update();
	}

}
