/*
 * Activity-centre display row; GameBaseDataManager replaces the row with the same id, or adds one,
 * when an update arrives.
 */
namespace Net.Model
{
    /// <summary>
    /// 活动中心显示模板
    /// </summary>
    public class t_activity_new_templete
    {
        public int id;
        public int is_show;
        public int order_0;
        public int order_1;
        public int show_type;
        public int tips;
        public string activity_title;
        public string activity_des;
        public string activity_time_des;
        public string activity_detail_0;
        public string activity_detail_1;
    }
}
