namespace Net.Model
{
    /// <summary>
    /// 活动公告模板
    /// </summary>
    public class t_activity_notice_templete
    {
        public int id;
    }
}
