/// <summary>
/// Parses a tank evolution reply: an int code, IsSuccess set when the code is 1, and then a tank
/// template ID. The whole command goes to the tank upgrade menu.
/// </summary>
public class ScTankEvolution : NetMessageCommand
{
    public int ResultCode;
    public bool IsSuccess;
    public int TankTemplateID;


    public override void ReadData()
    {
        ResultCode = ReadInt();
        IsSuccess = ResultCode == 1;
        if (ResultCode==1)
        {
            TankTemplateID = ReadInt();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TankUpgradeMenuController.OnReceiveTankEvolution(this);
        return true;
    }
}
