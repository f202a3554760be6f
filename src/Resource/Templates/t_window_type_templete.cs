/*
 * Data holder mapping a template id to an int window type.
 */
namespace Net.Model
{
    /// <summary>
    /// 窗口跳转模板
    /// </summary>
    public class t_window_type_templete
    {
        public int id;
        public int window_type;
    }
}
