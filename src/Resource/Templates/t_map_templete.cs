/*
 * Map data row; the flag position holds only x and z, as floats.
 */
namespace Net.Model
{
    /// <summary>
    /// 地图模板
    /// </summary>
    public class t_map_templete
    {
        public int id;
        public string map_name;
        public float flag_position_x;
        public float flag_position_z;
    }
}
