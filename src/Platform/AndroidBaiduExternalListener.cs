/// <summary>
/// 百度
/// </summary>
public class AndroidBaiduExternalListener : AndroidChannelExternalListener
{
}
