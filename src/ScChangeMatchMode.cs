/// <summary>
/// Parses the reply to a match-mode change: an int result, then, only when it equals 1, the room ID
/// and match mode as ints and the play mode and difficulty as one byte each. Execut passes all of
/// them to UpdateMatchModeInfo, including the raw result, so a failure reaches it with default
/// fields.
/// </summary>
public class ScChangeMatchMode : NetMessageCommand
{

    /// <summary>
    /// 房间ID
    /// </summary>
    private int _roomID;
    /// <summary>
    /// 匹配模式
    /// </summary>
    private MatchMode _matchMode;
    /// <summary>
    /// 是否成功
    /// </summary>
    private int _isSucceed;
    /// <summary>
    /// PVE难度等级
    /// </summary>
    private byte _difficultyLevel;
    /// <summary>
    /// 战斗模式
    /// </summary>
    private PlayModeType _playModeType;

    public override void ReadData()
    {
        base.ReadData();
        _isSucceed =ReadInt();
        if (_isSucceed==1)
        {
            _roomID = ReadInt();
            _matchMode = (MatchMode) ReadInt();
            _playModeType = (PlayModeType)ReadByte();
            _difficultyLevel = ReadByte();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.UpdateMatchModeInfo(_isSucceed, _roomID,_matchMode, _playModeType,_difficultyLevel);
        return true;
    }
}
