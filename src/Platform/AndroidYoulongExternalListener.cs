/// <summary>
/// 优龙
/// </summary>
public class AndroidYoulongExternalListener : AndroidChannelExternalListener
{
}
