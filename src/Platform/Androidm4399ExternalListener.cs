/// <summary>
/// 4399
/// </summary>
public class Androidm4399ExternalListener : AndroidChannelExternalListener
{
}
