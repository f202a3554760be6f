/*
 * Reads a battle ID from the message and passes it to the game base controller's loading-timeout
 * handler.
 */
using UnityEngine;

public class ScBattleLoadingTimeout : NetMessageCommand
{
    private int _battleID;
    public override void ReadData()
    {
        base.ReadData();
        _battleID = ReadInt();
    }

    public override bool Execut()
    {
        GameSystem.Instance.GameBaseController.OnReceiveBattleLoadingTimeOut(_battleID);
        return true;
    }
}
