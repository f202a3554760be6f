/// <summary>
/// 界面切换时传给离开和进入的界面的参数
/// </summary>
public class NavigationEventArgs
{
}
