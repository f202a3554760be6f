/// <summary>
/// 创建特殊支付订单（2916）的应答：订单号、商品 ID 和服务器附带的平台参数（个数加字符串，同请求），
/// 交给平台开始 SDK 支付
/// </summary>
public class ScCreateBillSpecial : NetMessageCommand
{
    private string _billID;
    private int _shopItemID;
    private string[] _extraParams;

    public override void ReadData()
    {
        _billID = ReadString();
        _shopItemID = ReadInt();
        // An int count comes first, then that many strings; a count of 2 reads two strings, and a
        // count of 0 leaves an empty array that is passed on as extraParams.
        _extraParams = new string[ReadInt()];
        for (int i = 0; i < _extraParams.Length; i++)
        {
            _extraParams[i] = ReadString();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.ExternalInteractionController.ExternalCaller.OnCreateBillComplate(_billID, _shopItemID, _extraParams);
        return true;
    }
}
