/// <summary>
/// 话说（华硕）
/// </summary>
public class AndroidAsusExternalListener : AndroidChannelExternalListener
{
}
