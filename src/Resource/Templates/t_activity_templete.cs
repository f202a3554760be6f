/*
 * Activity data row; runtime updates go through GameBaseDataManager, which matches rows on id.
 */
namespace Net.Model
{
    /// <summary>
    /// 活动模板
    /// </summary>
    public class t_activity_templete
    {
        public int id;
        public int activity_group;
        public int activity_index;
        public int activity_time;
        public string activity_paras;
        public string prop_reward;
        public string item_reward;
    }
}
