/// <summary>
/// 资源包的加载状态
/// </summary>
public enum AssetLoadState
{
    None,
    /// <summary>
    /// 未加载
    /// </summary>
    NotLoad,
    /// <summary>
    /// 正在从磁盘加载
    /// </summary>
    Loading,
    /// <summary>
    /// 已加载，等待按请求顺序回调
    /// </summary>
    LoadSuccessWaitCallback,
    /// <summary>
    /// 已加载
    /// </summary>
    Loaded,
}
