/*
 * Data holder for a part detail type id and its maximum level.
 */
namespace Net.Model
{
    /// <summary>
    /// 坦克部件类型模板
    /// </summary>
    public class t_tank_part_types_templete
    {
        public int detail_type_id;
        public int max_level;
    }
}
