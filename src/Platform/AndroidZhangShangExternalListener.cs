/// <summary>
/// 掌上公司
/// </summary>
public class AndroidZhangShangExternalListener : AndroidChannelExternalListener
{
}
