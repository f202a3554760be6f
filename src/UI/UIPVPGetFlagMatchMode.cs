/// <summary>
/// 模式选择界面上的PVP 夺旗
/// </summary>
public class UIPVPGetFlagMatchMode : MatchModeBase
{
}
