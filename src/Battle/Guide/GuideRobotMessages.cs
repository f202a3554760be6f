using UnityEngine;

/// <summary>
/// A robot's stop: where it stands and the points its hull and turret face.
/// </summary>
public class ScRobotStopMove
{
    public long UID;
    public Vector3 TankPos;
    public Vector3 TankBottomForwardPos;
    public Vector3 TankTurretForwardPos;
}

/// <summary>
/// A robot's turret is to follow a player.
/// </summary>
public class ScRobotFollowAimTarget
{
    public long RobotUid;
    public long AimedUid;
}

/// <summary>
/// The use of an item in battle.
/// </summary>
public class ScUseDaoJv
{
}

/// <summary>
/// A player plays the effect of a skill.
/// </summary>
public class PlayerUseEffectInfo
{
    public long UserID;
    public int SkillID;
}
