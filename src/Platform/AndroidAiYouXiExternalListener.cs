/// <summary>
/// 爱游戏
/// </summary>
public class AndroidAiYouXiExternalListener : AndroidChannelExternalListener
{
}
