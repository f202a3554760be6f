/*
 * Skill icon row; unlike the other templates, its id is a string.
 */
namespace Net.Model
{
    /// <summary>
    /// 技能图标模板
    /// </summary>
    public class t_resource_skill_templete
    {
        public string id;
        public string skill_icon;
    }
}
