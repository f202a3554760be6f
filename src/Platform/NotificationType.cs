/// <summary>
/// 本地推送通知的类型，以 int 传给 Java 端
/// </summary>
public enum NotificationType
{
}
