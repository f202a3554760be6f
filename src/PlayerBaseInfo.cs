/*
 * Holds the local player's profile behind plain properties, with two bits of logic. The national
 * flag is applied only from a successful server reply. The oil cap is recomputed from a game
 * parameter and the VIP table on every read.
 */
using Net.Model;
using System;

/// <summary>
/// 玩家的基本信息类
/// </summary>
public class PlayerBaseInfo
{
    #region field attribute

    private bool _HasRole;
    /// <summary>
    /// Starts at -1, so that value means no UID has been set since construction.
    /// </summary>
    private long _uid = -1;
    private string _nickname;
    private int _level;

    /// <summary>
    /// VIP等级
    /// </summary>
    private int _vipLevel;
    /// <summary>
    /// VIP点数,用来核对VIP等级
    /// </summary>
    private int _vipScore;
    /// <summary>
    /// VIP结束时间
    /// </summary>
    private DateTime _vipOverTime;
    private int _honor;
    private int _experience;
    private int _coin;
    private int _oil;


    /// <summary>
    /// 石油仓库最大容量
    /// </summary>
    private int _OilUpperLimit;

    private int _serverZoneID;
    private int _nationalFlag;

    private int _countryID;

    #endregion

    #region method


    /// <summary>
    /// Only result 1 applies the flag; any other result leaves NationalFlag unchanged.
    /// </summary>
    public void OnReceiveNationalFlag(int result, int nationalFlag)
    {
        if (result == 1)
        {
            this.NationalFlag = nationalFlag;
        }
    }

    #endregion

    #region property accessor

    /// <summary>
    /// HasRole
    /// </summary>
    public bool HasRole
    {
        get { return _HasRole; }
        set { _HasRole = value; }
    }

    /// <summary>
    /// UID
    /// </summary>
    public long UID
    {
        get { return _uid; }
        set { _uid = value; }
    }

    /// <summary>
    /// 昵称
    /// </summary>
    public string Nickname
    {
        get { return _nickname; }
        set { _nickname = value; }
    }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    /// <summary>
    /// VIP等级
    /// </summary>
    public int VIPLevel
    {
        get { return _vipLevel; }
        set { _vipLevel = value; }
    }

    /// <summary>
    /// VIP点数,用来核对VIP等级
    /// </summary>
    public int VipScore
    {
        get { return _vipScore; }
        set { _vipScore = value; }
    }

    /// <summary>
    /// VIP结束时间
    /// </summary>
    public DateTime VipOverTime
    {
        get { return _vipOverTime; }
        set { _vipOverTime = value; }
    }

    /// <summary>
    /// 荣誉 specific attributes
    /// </summary>
    public int Honor
    {
        get { return _honor; }
        set { _honor = value; }
    }

    /// <summary>
    /// 经验值 specific attributes
    /// </summary>
    public int Experience
    {
        get { return _experience; }
        set { _experience = value; }
    }

    /// <summary>
    /// 金币 specific attributes
    /// </summary>
    public int Coin
    {
        get { return _coin; }
        set { _coin = value; }
    }

    /// <summary>
    /// 石油 specific attributes
    /// </summary>
    public int Oil
    {
        get { return _oil; }
        set { _oil = value; }
    }

    /// <summary>
    /// 石油上限
    /// </summary>
    public int OilUpperLimit
    {
        // Recomputed on each read as the "max_oil" game parameter plus max_oil from the VIP
        // template whose type equals the VIP level, e.g. 1000 + 200 = 1200. The sum also
        // overwrites _OilUpperLimit. The level is read from
        // GameSystem.Instance.PlayerInfo.PlayerBaseInfo rather than this object. A template must
        // exist for that level, as Find returns null otherwise.
        get
        {
            int maxOil = GameSystem.Instance.ResourseManager.GetGameParamIntValue("max_oil");
            maxOil += GameSystem.Instance.ResourseManager.BaseData.t_vip_templete_List.Find(p => p.type == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.VIPLevel).max_oil;
            this._OilUpperLimit = maxOil;
            return _OilUpperLimit;
        }
    }

    /// <summary>
    /// 服务器分区
    /// </summary>
    public int ServerZoneID
    {
        get { return _serverZoneID; }
        set { _serverZoneID = value; }
    }

    /// <summary>
    /// 国旗ID
    /// </summary>
    public int NationalFlag
    {
        get { return _nationalFlag; }
        set { _nationalFlag = value; }
    }

    public int CountryID
    {
        get { return _countryID; }
        set { _countryID = value; }
    }
    #endregion
}
