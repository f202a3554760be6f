/*
 * Daily quest data row whose own id sits beside task_id; rewards are kept as unparsed strings.
 */
namespace Net.Model
{
    /// <summary>
    /// 每日任务模板
    /// </summary>
    public class t_daily_quest_templete
    {
        public int id;
        public int task_id;
        public int task_type;
        public int accumulation;
        public int threshold;
        public string description;
        public string prop_rewards;
        public string item_rewards;
        public int jump_to_window;
    }
}
