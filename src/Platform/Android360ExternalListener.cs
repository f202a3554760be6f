/// <summary>
/// 360
/// </summary>
public class Android360ExternalListener : AndroidChannelExternalListener
{
}
