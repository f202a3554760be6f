/*
 * Data holder linking a tank skill id to a string buff id.
 */
namespace Net.Model
{
    /// <summary>
    /// 坦克技能模板
    /// </summary>
    public class t_tank_skill_templete
    {
        public int id;
        public string buff_id;
    }
}
