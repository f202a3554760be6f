/*
 * Player tank data row; skill_group_id, the addition_property pair and the level-up condition are
 * strings with no parsing here, while res_id is an int.
 */
namespace Net.Model
{
    /// <summary>
    /// 玩家坦克模板
    /// </summary>
    public class t_player_tank_templete
    {
        public int id;
        public int res_id;
        public string tank_pinzhi;
        public string features;
        public string head;
        public int p_movement;
        public string skill_group_id;
        public int skill_id;
        public int skill2_id;
        public string addition_property;
        public string addition_property_zengfumax;
        public string starlevel_up_condition;
    }
}
