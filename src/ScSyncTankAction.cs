/*
 * Reads one user's real-time tank action and forwards it to the current battle controller as
 * another user's sync. The action holds mode, speed, position, forward vectors and rotation
 * speeds.
 */
using UnityEngine;

/// <summary>
/// 实时 同步坦克动作 行为开始
/// </summary>
public class ScSyncTankAction : NetMessageCommand
{
    public UserActionInfo UserActionInfo;
    public override void ReadData()
    {
        UserActionInfo = new UserActionInfo();
        UserActionInfo.UserID = ReadLong();
        UserActionInfo.TankActionMode = (TankActionMode)ReadByte();
        // Only X and Z are sent, so positions and forward directions carry no height component.
        UserActionInfo.MoveSpeed = ReadFloat();
        UserActionInfo.PosX = ReadFloat();
        UserActionInfo.PosZ = ReadFloat();
        UserActionInfo.BottomForwardPosX = ReadFloat();
        UserActionInfo.BottomForwardPosZ = ReadFloat();
        UserActionInfo.TurretForwardPosX = ReadFloat();
        UserActionInfo.TurretForwardPosZ = ReadFloat();
        UserActionInfo.BottomRotateSpeed = ReadFloat();
        UserActionInfo.TurretYRotateSpeedTo = ReadFloat();
        base.ReadData();
    }
    public override bool Execut()
    {
        //移动同步
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnOtherUserSyncAction(UserActionInfo);
        return true;
    }
}
