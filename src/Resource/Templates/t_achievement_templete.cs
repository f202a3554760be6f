/*
 * Achievement data row with public fields only; the reward fields are plain strings that are not
 * parsed here.
 */
namespace Net.Model
{
    /// <summary>
    /// 成就模板
    /// </summary>
    public class t_achievement_templete
    {
        public int id;
        public int sequence_id;
        public string achievement_name;
        public string description;
        public int threshold;
        public string prop_rewards;
        public string item_rewards;
    }
}
