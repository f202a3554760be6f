/*
 * Item data row with public fields only; res_id is a string here, while t_player_tank_templete
 * keeps it as an int.
 */
namespace Net.Model
{
    /// <summary>
    /// 道具模板
    /// </summary>
    public class t_item_templete
    {
        public int id;
        public string res_id;
        public string name;
        public string description;
        public string short_description;
        public int item_type;
        public int property_type;
        public int skill;
        public int coin;
        public int diamond;
        public int sell_num;
        public int can_not_use_house;
    }
}
