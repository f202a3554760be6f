/// <summary>
/// 应用宝
/// </summary>
public class AndroidYingyongbaoExternalListener : AndroidChannelExternalListener
{
}
