/// <summary>
/// 创建支付订单（2905）的应答：订单号和商品 ID，交给平台开始 SDK 支付
/// </summary>
public class ScCreateBill : NetMessageCommand
{
    private long _billID;
    private int _shopItemID;

    /// <summary>
    /// Reads the long bill ID, then the int shop item ID; this order must match the reply's byte
    /// layout.
    /// </summary>
    public override void ReadData()
    {
        _billID = ReadLong();
        _shopItemID = ReadInt();
    }

    public override bool Execut()
    {
        GameSystem.Instance.ExternalInteractionController.ExternalCaller.OnCreateBillComplate(_billID, _shopItemID);
        return true;
    }
}
