/// <summary>
/// Keeps the player's win and battle counts: a server reply overwrites both at once, while the two
/// update methods each add one locally between replies.
/// </summary>
public class PlayerBattleDataInfo
{
    #region field attribute


    public int WinCount;
    /// <summary>
    /// 服务器返回的参加战斗的总计数
    /// </summary>
    public int JoinBattleCount;

    #endregion

    #region method

    public void OnRecivePlayerWinCount(int winCount, int joinBattleCount)
    {
        this.WinCount = winCount;
        this.JoinBattleCount = joinBattleCount;
    }

    public void UpdateJoinBattleNum()
    {
        this.JoinBattleCount++;
    }

    public void UpdateWinCount()
    {
        this.WinCount++;
    }

    #endregion

    #region property accessor

    #endregion
}
