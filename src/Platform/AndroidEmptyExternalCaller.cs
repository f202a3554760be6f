/// <summary>
/// 带量包基础：没有自己 SDK 的平台用 Android 通用做法
/// </summary>
public class AndroidEmptyExternalCaller : AndroidExternalCaller
{
}
