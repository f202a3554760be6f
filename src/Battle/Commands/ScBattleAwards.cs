using System.Collections.Generic;

/// <summary>
/// 推送：战斗结算，胜负和各种奖励的数量
/// </summary>
public class ScBattleAwards : NetMessageCommand, IBattleAwards
{
    private bool _isSuccess;
    private bool _isWin;
    private readonly Dictionary<FighterPropsType, int> _awardDic = new Dictionary<FighterPropsType, int>();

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
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.OnReceiveBattleAwards(this);
        return true;
    }
}
