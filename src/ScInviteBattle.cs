/// <summary>
/// 房间邀请返回
/// </summary>
public class ScInviteBattle : NetMessageCommand
{
    /// <summary>
    /// 房间ID
    /// </summary>
    public int RoomID;

    /// <summary>
    /// 邀请人 id
    /// </summary>
    public long InvitorUserID;

    /// <summary>
    /// 邀请人 昵称
    /// </summary>
    public string InvitorUserName;

    /// <summary>
    /// 匹配模式
    /// </summary>
    private MatchMode _matchMode;
    /// <summary>
    /// 战斗模式
    /// </summary>
    private PlayModeType _playMode;
    /// <summary>
    /// vip 等级
    /// </summary>
    private int _vipLevel;
    /// <summary>
    /// 邀请人所装备的坦克 ID
    /// </summary>
    private int _tankTemplateID;

    /// <summary>
    /// 结果 是否成功
    /// </summary>
    public int Result;
    /// <summary>
    /// 结果 是否成功
    /// </summary>
    public bool IsSuccess;

    /// <summary>
    /// Note play mode is an int here but a byte in the room creation reply; each message has its
    /// own layout.
    /// </summary>
    public override void ReadData()
    {
        Result = ReadInt();
        if (Result == 1)
        {
            IsSuccess = true;
             RoomID = ReadInt();
             InvitorUserID = ReadLong();
             InvitorUserName = ReadString();
            _matchMode = (MatchMode)ReadInt();
            _playMode = (PlayModeType)ReadInt();
             _vipLevel =ReadInt();
            _tankTemplateID = ReadInt();
        }
    }

    public override bool Execut()
    {
        // The invite is shown only in the lobby; a successful invite arriving in any other state
        // is dropped and logged the same as a failure.
        if (IsSuccess && GameSystem.Instance.CurrentGameState==GameState.Lobby)
        {
            GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.OnInvitedToJoinTeam(RoomID, InvitorUserID, InvitorUserName, _matchMode, _playMode, _vipLevel, _tankTemplateID);

        }
        else
        {
            Logger.Log("别人邀请加入房间，但是服务器 返回了失败的信息。忽略之....................");
        }
        return true;
    }
}
