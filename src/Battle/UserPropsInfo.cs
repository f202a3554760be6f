/// <summary>
/// 战斗中玩家的属性
/// </summary>
public class UserPropsInfo
{
    public int CurrentHP { get; set; }

    public int HPMax { get; set; }

    /// <summary>
    /// 最大移动速度
    /// </summary>
    public float MovementSpeedMax { get; set; }

    /// <summary>
    /// 射程
    /// </summary>
    public int AttackDistance { get; set; }
}
