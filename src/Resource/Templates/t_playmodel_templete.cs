/*
 * Play mode data row made only of int fields, with no logic.
 */
namespace Net.Model
{
    /// <summary>
    /// 玩法模式模板
    /// </summary>
    public class t_playmodel_templete
    {
        public int id;
        public int isShow;
        public int orderByNum;
        public int pvType;
        public int modelType;
        public int level_need;
    }
}
