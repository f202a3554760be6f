/// <summary>
/// 查看天梯信息（3303，天梯可晋级时确定后发出）的应答：结束发出请求时打开的等待界面
/// </summary>
public class ScShowLadderInfo : NetMessageCommand
{
    public override bool Execut()
    {
        // The message body carries no fields and only ends the waiting overlay on
        // StartMenuController.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();
        return true;
    }
}
