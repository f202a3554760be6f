/// <summary>
/// 推送：七日登录的进度（结果，七天是否进行中，当天的奖励ID，当天奖励是否未领取）
/// </summary>
public class ScSevenLoginAwardInfo : NetMessageCommand
{
    private int _result;
    private byte _sevenLogin;
    private int _sevenAwardID;
    private byte _receiveState;

    public override void ReadData()
    {
        _result = ReadInt();
        _sevenLogin = ReadByte();
        _sevenAwardID = ReadInt();
        _receiveState = ReadByte();
    }

    public override bool Execut()
    {
        PlayerSevenLogionAwardInfo sevenLoginInfo = GameSystem.Instance.PlayerInfo.PlayerSevenLogionAwardInfo;
        // The model is updated first, so the condition below reads the flags this message has just
        // set.
        sevenLoginInfo.OnReceiveSevenLoginAwardInfo(_result, _sevenLogin, _sevenAwardID, _receiveState);
        // 当天的奖励未领取时打开七日登录界面
        if (_result == 1 && !sevenLoginInfo.IsPlayerCompleteSevenLogin && !sevenLoginInfo.IsPlayerReceiveCurAward && GameSystem.Instance.UIController.LobbyController != null)
        {
            // The LobbyController null check skips the navigation when the lobby has not been
            // created yet. In that case the window is not opened by this message.
            GameSystem.Instance.UIController.LobbyController.MainMenuController.SevenLoginAwardController.NavigateTo();
        }
        return true;
    }
}
