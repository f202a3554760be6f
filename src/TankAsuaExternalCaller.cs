/*
 * Handles the HuaShuo platform. The change-account button is hidden, and purchases go through a
 * special server bill whose completion starts the SDK payment.
 */
using UnityEngine;

// 话说平台
public class TankAsuaExternalCaller : AndroidExternalCaller
{
    public override bool UpdateChangeAccountButton(UIButton btnChangeAccount)
    {
        // Hides the button outright and returns true.
        btnChangeAccount.gameObject.SetActive(false);
        return true;
    }

    public override void InitPlatform()
    {
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
    }

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, string.Empty);
        Logger.Log("OnUserBuyInShopPage:send CreateBillSpecial ");
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        var shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);
        int price = shopItem.goods_price;

        string productName = GetGoodsName(shopItemID);
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        string orderid = billID;
        this.Try(() =>
        {
            // The price is passed as an int multiplied by 10, so goods_price 6 becomes 60; the
            // last two arguments are empty strings.
            ActivityObject.Call("BeginBuy", orderid, price*10, productName, "GameGoods".Translate(), uid, zoneID, string.Empty, string.Empty);
        });
        base.OnCreateBillComplate(billID, shopItemID, extraParams);
    }
}
