/*
 * Android platform adapter that reports platform init as complete at once. It requests a bill with
 * the goods name and description, and on the bill reply starts SDK payment with a server-supplied
 * order ID, then runs the base completion.
 */
using UnityEngine;

public class TankDouWanExternalCaller : AndroidExternalCaller
{
    private string _productName;
    private string _productDes;
    private int _price;


    public TankDouWanExternalCaller()
    {
    }

	/// <summary>
	/// Completion is reported with an empty string before base.InitPlatform runs, so listeners see
	/// init done before any base setup.
	/// </summary>
	public override void InitPlatform()
	{
        //斗网SDK不需要初始化

        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
	}

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        _productName = GetGoodsName(shopTemplateID);
        _productDes = GetGoodsDes(shopTemplateID);
        _price = price;

        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, _productName, _productDes);
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);

        string orderID = billID.ToString();
        float price = itemTemplate.goods_price;
        string productName = GetGoodsName(shopItemID);
        string productDes = GetGoodsDes(shopItemID);
        // The SDK order ID is taken from extraParams[0], not from billID, so the bill reply must
        // carry at least one extra parameter.
        string cpOrderID = extraParams[0];


        this.Try(() =>
        {
            ActivityObject.Call("BeginBuy", cpOrderID, productName, price, productDes);
        });

        base.OnCreateBillComplate(billID, shopItemID, extraParams);
    }

    public override void OnGameLoginComplate()
    {        
        base.OnGameLoginComplate();
    }

}
