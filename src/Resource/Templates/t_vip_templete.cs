/*
 * Data holder for a VIP type: oil cap and daily reward string.
 */
namespace Net.Model
{
    /// <summary>
    /// VIP模板
    /// </summary>
    public class t_vip_templete
    {
        public int type;
        public int max_oil;
        public string reward_per_day;
    }
}
