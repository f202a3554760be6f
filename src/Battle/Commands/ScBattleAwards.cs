/*
 * Network command that parses the end-of-battle result and then hands itself to the battle HUD's
 * OnReceiveBattleAwards.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：战斗结算，胜负、各种奖励的数量和天梯的晋级结果
/// </summary>
public class ScBattleAwards : NetMessageCommand, IBattleAwards
{
    private bool _isSuccess;
    private bool _isWin;
    private readonly Dictionary<FighterPropsType, int> _awardDic = new Dictionary<FighterPropsType, int>();
    private TiantiPromotionState _tiantiPromotionState;
    private int _exploitID;

    public bool IsSuccess
    {
        get { return _isSuccess; }
    }

    public bool IsWin
    {
        get { return _isWin; }
    }

    /// <summary>
    /// 奖励的种类和数量
    /// </summary>
    public Dictionary<FighterPropsType, int> AwardDic
    {
        get { return _awardDic; }
    }

    /// <summary>
    /// 天梯：这场战斗后的晋级状态（其它模式为 0）
    /// </summary>
    public TiantiPromotionState TiantiPromotionState
    {
        get { return _tiantiPromotionState; }
    }

    /// <summary>
    /// 天梯：晋级成功后或失败时的段位（t_exploit_templete）
    /// </summary>
    public int ExploitID
    {
        get { return _exploitID; }
    }

    /// <summary>
    /// Field order is the wire format: a success bool and a win bool, then a byte count of awards,
    /// each a byte type and an int amount. A byte promotion state and an int exploit id follow. A
    /// repeated type overwrites the earlier amount, and the count byte limits the list to 255
    /// entries.
    /// </summary>
    public override void ReadData()
    {
        _isSuccess = ReadBool();
        _isWin = ReadBool();
        byte count = ReadByte();
        for (int i = 0; i < count; i++)
        {
            FighterPropsType propsType = (FighterPropsType)ReadByte();
            _awardDic[propsType] = ReadInt();
        }
        _tiantiPromotionState = (TiantiPromotionState)ReadByte();
        _exploitID = ReadInt();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.OnReceiveBattleAwards(this);
        return true;
    }
}
