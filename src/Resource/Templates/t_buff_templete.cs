/*
 * Buff data row with no logic; every value is an int except the description string.
 */
namespace Net.Model
{
    /// <summary>
    /// Buff模板
    /// </summary>
    public class t_buff_templete
    {
        public int id;
        public int keep_type;
        public int buff_type;
        public string discription;
        public int value_type;
        public int buff_value;
    }
}
