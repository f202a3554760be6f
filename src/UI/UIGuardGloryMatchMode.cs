/// <summary>
/// 模式选择界面上的PVE 守卫荣耀
/// </summary>
public class UIGuardGloryMatchMode : MatchModeBase
{
}
