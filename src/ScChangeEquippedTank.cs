/// <summary>
/// 队伍内改变 坦克的 请求应答
/// </summary>
public class ScChangeEquippedTank : NetMessageCommand
{
    /// <summary>
    /// 是否 成功
    /// </summary>
    public int IsSuccess;
    /// <summary>
    /// 坦克ID
    /// </summary>
    public int TankId;

    /// <summary>
    /// Tank ID is read only on success and otherwise stays 0; the handler gets the whole message.
    /// </summary>
    public override void ReadData()
    {
        IsSuccess = ReadInt();
        //成功则直接返回，在队伍内不广播进行此操作后的信息
        if (IsSuccess == 1)
        {
            TankId = ReadInt();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamBaseController.OnChangeEquippedTank(this);
        return true;
    }
}
