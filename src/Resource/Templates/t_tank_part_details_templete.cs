/*
 * Data holder pairing a tank part id with its level; no logic.
 */
namespace Net.Model
{
    /// <summary>
    /// 坦克部件模板
    /// </summary>
    public class t_tank_part_details_templete
    {
        public int id;
        public int level;
    }
}
