/// <summary>
/// 模式选择界面上的PVP 遭遇战
/// </summary>
public class UIPVPZaoYuMatchMode : MatchModeBase
{
}
