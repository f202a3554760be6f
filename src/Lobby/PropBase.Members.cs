/// <summary>
/// 道具的另一半：各种道具各自给出的上限、图标和描述
/// </summary>
public abstract partial class PropBase
{
    /// <summary>
    /// Every concrete prop subclass must supply these limits, its icon and its description texts.
    /// </summary>
    public abstract int MaxEquipNum { get; }

    public abstract int MaxBuyNum { get; }

    public abstract string PropIcon { get; }

    public abstract string GetPropShortDes();

    public abstract string GetPropDes();
}
