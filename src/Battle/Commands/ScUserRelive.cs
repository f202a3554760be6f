/// <summary>
/// 玩家复活（1005 RequestRelive 的应答，也推送给其他玩家）：复活后的坦克、位置和生命
/// </summary>
public class ScUserRelive : NetMessageCommand
{
    /// <summary>
    /// Filled by ReadData and handed whole to OnUserRelive.
    /// </summary>
    public UserFighterInfo UserFighterInfo;

    /// <summary>
    /// 与 ScUserJoinBattle 中一名玩家的格式相同
    /// </summary>
    public override void ReadData()
    {
        // A new object per read, filled field by field in stream order; any change here must match
        // how the join message is read.
        UserFighterInfo = new UserFighterInfo();
        UserFighterInfo.UserID = ReadLong();
        // Action mode and tank template come first, so the relived player can come back on a
        // different tank.
        UserFighterInfo.TankActionMode = (TankActionMode)ReadByte();
        UserFighterInfo.TankTemplateID = ReadInt();
        UserFighterInfo.TankResTemplateID = ReadInt();
        UserFighterInfo.MoveSpeed = ReadFloat();
        UserFighterInfo.PosX = ReadFloat();
        UserFighterInfo.PosZ = ReadFloat();
        UserFighterInfo.BottomForwardPosX = ReadFloat();
        UserFighterInfo.BottomForwardPosZ = ReadFloat();
        UserFighterInfo.TurretForwardPosX = ReadFloat();
        UserFighterInfo.TurretForwardPosZ = ReadFloat();
        UserFighterInfo.BottomRotateSpeed = ReadFloat();
        UserFighterInfo.TurretYRotateSpeedTo = ReadFloat();
        // Current and maximum HP follow the rotation floats; FighterStatus.SetFighterInfo marks
        // the fighter alive only when CurrentHP is above zero.
        UserFighterInfo.CurrentHP = ReadInt();
        UserFighterInfo.UserMaxHP = ReadInt();
        UserFighterInfo.AttackDistance = ReadInt();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUserRelive(UserFighterInfo);
        return true;
    }
}
