namespace Net.Model
{
    /// <summary>
    /// 语言模板，id 为 SystemLanguage 的值
    /// </summary>
    public class t_language_templete
    {
        public int id;
        public string name;
    }
}
