/*
 * Seven-day login reward row; all three reward fields are unparsed strings.
 */
namespace Net.Model
{
    /// <summary>
    /// 七日登录奖励模板
    /// </summary>
    public class t_seven_login_templete
    {
        public int id;
        public string prop_rewards;
        public string item_rewards;
        public string chip_rewards;
    }
}
