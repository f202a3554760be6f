/// <summary>
/// 操作菜单的调用处，决定菜单显示的位置
/// </summary>
public enum PopupListCallType
{
    Friend,
    Chat
}
