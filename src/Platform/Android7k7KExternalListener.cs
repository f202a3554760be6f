/// <summary>
/// 7k7k
/// </summary>
public class Android7k7KExternalListener : AndroidChannelExternalListener
{
}
