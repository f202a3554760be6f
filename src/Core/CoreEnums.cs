/// <summary>
/// Buff 数值的类型：数值或万分比
/// </summary>
public enum BuffValueType
{
    Plain,
    Percent
}

/// <summary>
/// 画面质量等级，与 QualitySettings 的等级一一对应
/// </summary>
public enum GameQualityLevel
{
    _Fastest,
    Fast,
    _Simple,
    Good,
    _Beautiful,
    Fantastic
}
