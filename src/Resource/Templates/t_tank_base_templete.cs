/*
 * Data holder for a tank base template: public fields, no logic.
 */
namespace Net.Model
{
    /// <summary>
    /// 坦克基础模板
    /// </summary>
    public class t_tank_base_templete
    {
        public int id;
        public string res_id;
        public string name;
        public int starlevel;
        public int tank_group;
    }
}
