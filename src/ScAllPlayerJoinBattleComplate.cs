/*
 * Forwards the server's notice that every player has joined the battle to the current level's
 * battle controller, and does nothing if the level or its controller is missing.
 */
using UnityEngine;

/// <summary>
/// 全体玩家 所有人 加入 战斗 完成 的通知应答
/// </summary>
public class ScAllPlayerJoinBattleComplate : NetMessageCommand
{

    public override bool Execut()
    {
        if (GameSystem.Instance.CurGameLevelInfo != null && GameSystem.Instance.CurGameLevelInfo.BattleController != null)
        {
            GameSystem.Instance.CurGameLevelInfo.BattleController.OnAllPlayerJoinBattleComplate();
        }
        return true;
    }
}
