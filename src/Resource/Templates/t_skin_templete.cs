/*
 * Plain data holder for a skin template, with public fields and no logic; every field defaults to
 * zero or null.
 */
namespace Net.Model
{
    /// <summary>
    /// 皮肤(科技)模板
    /// </summary>
    public class t_skin_templete
    {
        public int id;
        public string name;
        public int skin_type;
        public int skin_period;
        public int skin_level;
        public string description_a;
        public string res_dongzuotexiao;
        public int skin_skill;
    }
}
