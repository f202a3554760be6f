/// <summary>
/// 商城商品模板
/// </summary>
public class ShopItemTemplate
{
    /// <summary>
    /// 商品 ID
    /// </summary>
    public int id;

    /// <summary>
    /// 商品名称
    /// </summary>
    public string goods_name;

    /// <summary>
    /// 价格（元）
    /// </summary>
    public int goods_price;

    /// <summary>
    /// 商品描述
    /// </summary>
    public string Goods_Des;
}
