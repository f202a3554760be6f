/// <summary>
/// 应用汇
/// </summary>
public class AndroidYingyonghuiExternalListener : AndroidChannelExternalListener
{
}
