/// <summary>
/// 创建房间的应答
/// </summary>
public class ScCreateRoom : NetMessageCommand
{
    /// <summary>
    /// 是否成功
    /// </summary>
    private bool _isSuccess;

    /// <summary>
    /// 玩家所在 房间的 原始 房间 ID
    /// </summary>
    private int _roomID;

    /// <summary>
    /// 房间的 模式类型
    /// </summary>
    private MatchMode _matchMode;

    /// <summary>
    /// PVE 房间的 难度等级
    /// </summary>
    private PVEDifficultyLevel _difficultyLevel;
    /// <summary>
    /// 战斗模式
    /// </summary>
    private PlayModeType _playModeType;
    /// <summary>
    /// Match mode is an int but play mode and difficulty are bytes; on failure all fields keep
    /// defaults and are still passed on.
    /// </summary>
    public override void ReadData()
    {
        _isSuccess = (ReadInt() == 1);
        if (_isSuccess)
        {
            _roomID = ReadInt();
            _matchMode = (MatchMode)ReadInt();
            _playModeType = (PlayModeType)ReadByte();
            _difficultyLevel = (PVEDifficultyLevel)ReadByte();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.OnCreateRoomComplate(_isSuccess,_roomID,_matchMode, _playModeType,_difficultyLevel);
        return true;
    }
}
