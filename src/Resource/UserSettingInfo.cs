/// <summary>
/// 玩家的本机设置，保存在持久化目录的 Setting/UserSettingInfo.json
/// </summary>
public class UserSettingInfo
{
    /// <summary>
    /// 语言，SystemLanguage 的值
    /// </summary>
    public int LanguageType { get; set; }

    /// <summary>
    /// 音效开关，1 为开
    /// </summary>
    public int SoundValue { get; set; } = 1;

    /// <summary>
    /// 已提示降低画质的次数
    /// </summary>
    public int TipsCountToReduceQuality { get; set; }
}
