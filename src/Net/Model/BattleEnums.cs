/// <summary>
/// 坦克动作：Mode1 为驾驶模式（车身旋转），Mode2 为操控模式（按方向移动）；以一个字节同步
/// </summary>
public enum TankActionMode
{
    /// <summary>
    /// None is 0. The Mode1 members follow as 1 to 9 and the Mode2 members as 10 to 17, so every
    /// value fits in the single synced byte.
    /// </summary>
    None,
    Mode1_Stop,
    Mode1_Forward,
    Mode1_Back,
    Mode1_LeftRotate,
    Mode1_RightRatate,
    Mode1_ForwardAndLeftRotate,
    Mode1_ForwardAndRightRotate,
    Mode1_BackAndLeftRotate,
    Mode1_BackAndRightRatate,
    Mode2_Forward,
    Mode2_Back,
    Mode2_Left,
    Mode2_Right,
    Mode2_ForwardAndLeft,
    Mode2_ForwardAndRight,
    Mode2_BackAndLeft,
    Mode2_BackAndRight
}

/// <summary>
/// 被击中的部位
/// </summary>
public enum AttackPartMode
{
}
