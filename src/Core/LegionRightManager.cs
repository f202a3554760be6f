/// <summary>
/// 军团权限管理，注销时重建
/// </summary>
public class LegionRightManager
{
}
