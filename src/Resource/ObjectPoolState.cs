/// <summary>
/// 对象池中对象的状态
/// </summary>
public enum ObjectPoolState
{
    /// <summary>
    /// 空闲，可取用
    /// </summary>
    已出生,
    /// <summary>
    /// 已取走，不再属于对象池
    /// </summary>
    已送出,
    /// <summary>
    /// 借出，归还后回到空闲
    /// </summary>
    已借出,
}
