/*
 * Holds the game's static template tables as public arrays, one field per table type from
 * Net.Model, with no behaviour of its own. A loader fills the fields and other code reads them;
 * for example, CommonService looks buffs up by id in the buff table when filling skill
 * descriptions.
 */
using Net.Model;

/// <summary>
/// 游戏静态数据：每张模板表一个数组，由 Resources/Data/BaseData.json 读入
/// </summary>
public class BaseData
{
    /// <summary>
    /// Every table starts as a zero-length array, so code that enumerates a table before data has
    /// been filled in sees no rows instead of a null reference.
    /// </summary>
    public t_player_tank_templete[] t_player_tank_templete_List = new t_player_tank_templete[0];
    public t_tank_base_templete[] t_tank_base_templete_List = new t_tank_base_templete[0];
    public t_item_templete[] t_item_templete_List = new t_item_templete[0];
    /// <summary>
    /// Skill rows carry a comma-separated buff_id that CommonService resolves against the buff
    /// table below.
    /// </summary>
    public t_tank_skill_templete[] t_tank_skill_templete_List = new t_tank_skill_templete[0];
    public t_resource_skill_templete[] t_resource_skill_templete_List = new t_resource_skill_templete[0];
    public t_buff_templete[] t_buff_templete_List = new t_buff_templete[0];
    public t_skin_templete[] t_skin_templete_List = new t_skin_templete[0];
    public t_exploit_templete[] t_exploit_templete_List = new t_exploit_templete[0];
    public t_map_templete[] t_map_templete_List = new t_map_templete[0];
    public t_playmodel_templete[] t_playmodel_templete_List = new t_playmodel_templete[0];
    public t_window_type_templete[] t_window_type_templete_List = new t_window_type_templete[0];
    public t_daily_quest_templete[] t_daily_quest_templete_List = new t_daily_quest_templete[0];
    public t_vip_templete[] t_vip_templete_List = new t_vip_templete[0];
    public t_achievement_templete[] t_achievement_templete_List = new t_achievement_templete[0];
    public t_activity_templete[] t_activity_templete_List = new t_activity_templete[0];
    public t_activity_new_templete[] t_activity_new_templete_List = new t_activity_new_templete[0];
    public t_time_templete[] t_time_templete_List = new t_time_templete[0];
    public t_activity_notice_templete[] t_activity_notice_templete_List = new t_activity_notice_templete[0];
    public t_seven_login_templete[] t_seven_login_templete_List = new t_seven_login_templete[0];
    public t_language_templete[] t_language_templete_List = new t_language_templete[0];
    public t_tank_part_details_templete[] t_tank_part_details_templete_List = new t_tank_part_details_templete[0];
    public t_tank_part_types_templete[] t_tank_part_types_templete_List = new t_tank_part_types_templete[0];
}
