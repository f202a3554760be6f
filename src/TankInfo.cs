/*
 * Holds a snapshot of one player's current tank: who owns it, its level and combat stats, and
 * lists of its skills, boosters, tech entries, owned tank ids, chip slots and part levels. Scalar
 * values are plain get/set pairs over private fields. Each list property creates its backing list
 * the first time it is read while null, so reading it gives a usable list rather than null. The
 * chip-slot list is the one exception in content: when created lazily it is pre-filled with eight
 * empty slots instead of starting empty.
 */
using System.Collections.Generic;
using Net.Model;
using Net.Message;




/// <summary>
/// Has no behaviour beyond storage. Every scalar starts at zero or null and every list starts
/// unallocated until its getter runs.
/// </summary>
public class TankInfo
{
    /// <summary>
    /// 玩家UID
    /// </summary>
    private long _uID;
    /// <summary>
    /// 玩家等级，有些双倍卡可以加当前坦克的经验
    /// </summary>
    private int _playerLevel;
    /// <summary>
    /// 玩家昵称
    /// </summary>
    private string _playerNickName;
    /// <summary>
    /// 当前坦克ID
    /// </summary>
    private int _tankID;
    /// <summary>
    /// 当前坦克的最大配件等级
    /// </summary>
    private int _tankPartLevel;
    /// <summary>
    /// 攻击
    /// </summary>
    private int _tankAttack;
    /// <summary>
    /// 血量
    /// </summary>
    private int _tankHp;
    /// <summary>
    /// 暴击
    /// </summary>
    private int _tankBJ;
    /// <summary>
    /// 射程
    /// </summary>
    private int _tankAttackDistance;
    /// <summary>
    /// 速度
    /// </summary>
    private int _tankMoveSpeed;
    /// <summary>
    /// 射速
    /// </summary>
    private int _tankAttackRpm;
    /// <summary>
    /// 战斗力
    /// </summary>
    private int _tankFighting;
    /// <summary>
    /// 当前最高军衔
    /// </summary>
    private int _maxJunXianID;
    /// <summary>
    /// 当前装甲值
    /// </summary>
    private int _armor;
    /// <summary>
    /// 当前坦克的技能
    /// </summary>
    private List<ViewSkillInfo> _tankSkillList;
    /// <summary>
    /// 当前坦克的增幅器
    /// </summary>
    private List<TankPropInfo> _tankPropList;
    /// <summary>
    /// 当前坦克的科技
    /// </summary>
    private List<TechDataItem> _tankDataItem;
    /// <summary>
    /// 当前坦克拥有的坦克id
    /// </summary>
    private List<TankIDInfo> _haveTankId;
    /// <summary>
    /// 当前坦克的芯片信息
    /// </summary>
    private List<ChipTrenchInfo> _haveChipInfo;
    /// <summary>
    /// 当前皮肤的零件等级序列
    /// </summary>
    private List<int> _tankPartsList;
    /// <summary>
    /// 当前VIP的等级
    /// </summary>
    public int VIPLevel;

    /// <summary>
    /// Allocates nothing; lists are created on demand by their getters, so a new instance costs
    /// only the object itself.
    /// </summary>
    public TankInfo()
        : base()
    {
    }

    /// <summary>
    /// 玩家UID
    /// </summary>
    public long UID
    {
        get { return this._uID; }
        set { this._uID = value; }
    }
    /// <summary>
    /// 玩家等级，有些双倍卡可以加当前坦克的经验
    /// </summary>
    public int PlayerLevel
    {
        get { return this._playerLevel; }
        set { this._playerLevel = value; }
    }
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string PlayerNickName
    {
        get { return this._playerNickName; }
        set { this._playerNickName = value; }
    }
    /// <summary>
    /// 当前坦克ID
    /// </summary>
    public int TankID
    {
        get { return this._tankID; }
        set { this._tankID = value; }
    }
    /// <summary>
    /// 当前坦克的最大配件等级
    /// </summary>
    public int TankPartLevel
    {
        get { return this._tankPartLevel; }
        set { this._tankPartLevel = value; }
    }
    /// <summary>
    /// 攻击
    /// </summary>
    public int TankAttack
    {
        get { return this._tankAttack; }
        set { this._tankAttack = value; }
    }
    /// <summary>
    /// 血量
    /// </summary>
    public int TankHp
    {
        get { return this._tankHp; }
        set { this._tankHp = value; }
    }
    /// <summary>
    /// 暴击
    /// </summary>
    public int TankBJ
    {
        get { return this._tankBJ; }
        set { this._tankBJ = value; }
    }
    /// <summary>
    /// 射程
    /// </summary>
    public int TankAttackDistance
    {
        get { return this._tankAttackDistance; }
        set { this._tankAttackDistance = value; }
    }
    /// <summary>
    /// 速度
    /// </summary>
    public int TankMoveSpeed
    {
        get { return this._tankMoveSpeed; }
        set { this._tankMoveSpeed = value; }
    }
    /// <summary>
    /// 射速
    /// </summary>
    public int TankAttackRpm
    {
        get { return this._tankAttackRpm; }
        set { this._tankAttackRpm = value; }
    }
    /// <summary>
    /// 战斗力
    /// </summary>
    public int TankFighting
    {
        get { return this._tankFighting; }
        set { this._tankFighting = value; }
    }
    /// <summary>
    /// 当前最高军衔
    /// </summary>
    public int MaxJunXianID
    {
        get { return this._maxJunXianID; }
        set { this._maxJunXianID = value; }
    }
    /// <summary>
    /// 当前装甲值
    /// </summary>
    public int Armor
    {
        get { return this._armor; }
        set { this._armor = value; }
    }
    /// <summary>
    /// 当前坦克的技能
    /// </summary>
    public List<ViewSkillInfo> TankSkillList
    {
        get
        {
            // If a caller assigned null through the setter, the next read creates a fresh empty
            // list here instead of returning null.
            if (this._tankSkillList == null)
            {
                this._tankSkillList = new List<ViewSkillInfo>();
            }
            return this._tankSkillList;
        }
        set { this._tankSkillList = value; }
    }
    /// <summary>
    /// 当前坦克的增幅器
    /// </summary>
    public List<TankPropInfo> TankPropList
    {
        // There is no setter, so callers cannot replace this list; they fill or clear the instance
        // returned here.
        get
        {
            if (this._tankPropList == null)
            {
                this._tankPropList = new List<TankPropInfo>();
            }
            return this._tankPropList;
        }
    }
    /// <summary>
    /// 当前坦克的科技
    /// </summary>
    public List<TechDataItem> TankDataItem
    {
        get
        {
            if (this._tankDataItem == null)
            {
                this._tankDataItem = new List<TechDataItem>();
            }
            return this._tankDataItem;
        }
        set { this._tankDataItem = value; }
    }
    /// <summary>
    /// 当前坦克拥有的坦克id
    /// </summary>
    public List<TankIDInfo> HaveTankId
    {
        get
        {
            if (this._haveTankId == null)
            {
                this._haveTankId = new List<TankIDInfo>();
            }
            return this._haveTankId;
        }
        set { this._haveTankId = value; }
    }
    /// <summary>
    /// 当前坦克的芯片信息
    /// </summary>
    public List<ChipTrenchInfo> HaveChipInfo
    {
        get
        {
            if (this._haveChipInfo == null)
            {
                this._haveChipInfo = new List<ChipTrenchInfo>();

                // Eight slots, indexes 0 through 7, matching the slot range stated on
                // ChipTrenchInfo.ChipTrenchIndex.
                for (int i = 0; i < 8; i++)
                {
                    ChipTrenchInfo info = new ChipTrenchInfo();
                    // -1 marks a slot with no chip, so an unfilled slot is distinguishable from
                    // any assigned chip id.
                    info.ChipId = -1;
                    info.ChipTrenchIndex = i;
                    this._haveChipInfo.Add(info);
                }
            }
            return this._haveChipInfo;
        }
        // The assigned list is stored as given; it is not padded to eight slots, and the -1
        // defaults above are only applied when the getter finds null.
        set { this._haveChipInfo = value; }
    }
    /// <summary>
    /// 当前皮肤的零件等级序列
    /// </summary>
    public List<int> TankPartsList
    {
        get
        {
            if (this._tankPartsList == null)
            {
                // Starts empty; unlike the chip slots, the part-level sequence has no preset
                // length.
                this._tankPartsList = new List<int>();
            }
            return this._tankPartsList;
        }
        set { this._tankPartsList = value; }
    }
}



/// <summary>
/// Pairs an owned tank id with a flag saying whether that tank has reached its maximum level.
/// </summary>
public class TankIDInfo
{
    public TankIDInfo()
    {
    }

    public int ID { get; set; }
    public bool IsMaxLevel { get; set; }
}
/// <summary>
/// One chip slot; an empty slot carries ChipId -1 when it comes from TankInfo's lazy default list.
/// </summary>
public class ChipTrenchInfo
{
    /// <summary>
    /// 芯片卡槽索引，从0-7
    /// </summary>
    public int ChipTrenchIndex;
    /// <summary>
    /// 芯片ID
    /// </summary>
    public int ChipId;

}
/// <summary>
/// Only carries the skill id; any display data for the skill is looked up elsewhere by this id.
/// </summary>
public class ViewSkillInfo
{
    public int SkillID;
}
/// <summary>
/// A booster entry with its id, count and position.
/// </summary>
public class TankPropInfo
{
    public int PropID;
    public int PropNum;
    public int PropIndex;
}
