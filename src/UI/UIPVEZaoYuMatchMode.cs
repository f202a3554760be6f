/// <summary>
/// 模式选择界面上的PVE 遭遇战
/// </summary>
public class UIPVEZaoYuMatchMode : MatchModeBase
{
}
