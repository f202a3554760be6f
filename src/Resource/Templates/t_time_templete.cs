/*
 * Time span data holder; the hour and minute fields are sbyte, limited to -128..127.
 */
namespace Net.Model
{
    /// <summary>
    /// 时间段模板
    /// </summary>
    public class t_time_templete
    {
        public int id;
        public string note;
        public sbyte from_hour;
        public sbyte from_minuter;
        public sbyte to_hour;
        public sbyte to_minuter;
    }
}
