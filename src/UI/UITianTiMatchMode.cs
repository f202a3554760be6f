/// <summary>
/// 模式选择界面上的PVP 天梯
/// </summary>
public class UITianTiMatchMode : MatchModeBase
{
}
