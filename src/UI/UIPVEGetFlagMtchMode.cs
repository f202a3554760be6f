/// <summary>
/// 模式选择界面上的PVE 夺旗
/// </summary>
public class UIPVEGetFlagMtchMode : MatchModeBase
{
}
