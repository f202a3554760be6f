using UnityEngine;

public class ScApplyExitGame : NetMessageCommand
{
    /// <summary>
    /// 玩家 UID
    /// </summary>
    public long UID;
    /// <summary>
    /// 退出 战斗的 途径
    /// </summary>
    public GameExitMode ExitMode;

    /// <summary>
    /// 战斗 退出的方式
    /// </summary>
    public enum GameExitMode : byte
    {
        /// <summary>
        /// Enum is a byte to match the single byte read from the wire.
        /// </summary>
        None=0,
        /// <summary>
        /// 正常 战斗结束 退出
        /// </summary>
        BattleFinishedQuit=1,
        /// <summary>
        /// 战斗 强制 退出
        /// </summary>
        BattleForceQuit=2
    }

    public override void ReadData()
    {
        UID = ReadLong();
        ExitMode =(GameExitMode) ReadByte();
        base.ReadData();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.OnUserExitGame(UID, ExitMode);
        return true;
    }
}
