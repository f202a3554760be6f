/// <summary>
/// 重重
/// </summary>
public class AndroidChongChongExternalListener : AndroidChannelExternalListener
{
}
