/// <summary>
/// 提示框显示的内容
/// </summary>
public class ItemTipsData
{
    public TipsType ItemTipsType;

    /// <summary>
    /// Shown as given; SkillPropInfoControlloer passes already translated text.
    /// </summary>
    public string strName;

    public string strLevel;

    public string strDescription;
}
