/// <summary>
/// 模式选择界面上的PVE 闪电战
/// </summary>
public class UIShanDianMatchMode : MatchModeBase
{
}
