/// <summary>
/// 模式选择界面上的PVP 混战
/// </summary>
public class UIHunZhanMatchMode : MatchModeBase
{
}
