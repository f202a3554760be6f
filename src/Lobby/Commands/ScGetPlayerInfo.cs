/// <summary>
/// 取玩家信息（107）的应答：玩家的基本信息、钻石和战斗场次
/// </summary>
public class ScGetPlayerInfo : NetMessageCommand
{
    private string _nickname;
    private int _level;
    private int _vipLevel;
    private int _vipScore;
    private long _vipOverTime;
    private int _honor;
    private int _experience;
    private int _coin;
    private int _oil;
    private int _diamond;
    private int _serverZoneID;
    private int _nationalFlag;
    private int _countryID;
    private int _winCount;
    private int _joinBattleCount;
    private int _equippedTankID;
    private int _guideStatus;
    /// <summary>
    /// Each step is held as an int taken from an unsigned 16-bit read, so it is never negative.
    /// </summary>
    private int[] _guidedSteps;
    /// <summary>
    /// The legion ID holds 0 when the player has no legion.
    /// </summary>
    private long _legionID;
    private int _legionJobType;

    /// <summary>
    /// string 昵称，int 等级、VIP等级、VIP点数，long VIP结束时间（毫秒），int 荣誉、经验、金币、石油、钻石、
    /// 服务器区号、国旗、国家，int 胜场、参战场次，int 当前装备的坦克，
    /// ushort 已完成的引导状态，byte 已触发的引导步骤数 + 每步 ushort（与 CsNewbieGuideNumber、CsNewbieGuideTigger 所发相同），
    /// long 所在军团（没有时为 0），byte 军团职位
    /// </summary>
    public override void ReadData()
    {
        _nickname = ReadString();
        _level = ReadInt();
        _vipLevel = ReadInt();
        _vipScore = ReadInt();
        _vipOverTime = ReadLong();
        _honor = ReadInt();
        _experience = ReadInt();
        _coin = ReadInt();
        _oil = ReadInt();
        _diamond = ReadInt();
        _serverZoneID = ReadInt();
        _nationalFlag = ReadInt();
        _countryID = ReadInt();
        _winCount = ReadInt();
        _joinBattleCount = ReadInt();
        _equippedTankID = ReadInt();
        // The cast to ushort maps a negative 16-bit read to its unsigned value, so -1 becomes
        // 65535.
        _guideStatus = (ushort)ReadShort();
        // The array length comes from one byte, so between 0 and 255 steps can be carried.
        _guidedSteps = new int[ReadByte()];
        for (int i = 0; i < _guidedSteps.Length; i++)
        {
            _guidedSteps[i] = (ushort)ReadShort();
        }
        _legionID = ReadLong();
        _legionJobType = ReadByte();
    }

    public override bool Execut()
    {
        // Most scalar fields go to PlayerBaseInfo. Diamond, the equipped tank, the guide data, the
        // legion data and the battle counts go to other objects.
        PlayerBaseInfo baseInfo = GameSystem.Instance.PlayerInfo.PlayerBaseInfo;
        baseInfo.Nickname = _nickname;
        baseInfo.Level = _level;
        baseInfo.VIPLevel = _vipLevel;
        baseInfo.VipScore = _vipScore;
        // The millisecond timestamp is converted to a DateTime before it is stored.
        baseInfo.VipOverTime = _vipOverTime.MillisecondsToDateTime();
        baseInfo.Honor = _honor;
        baseInfo.Experience = _experience;
        baseInfo.Coin = _coin;
        baseInfo.Oil = _oil;
        baseInfo.ServerZoneID = _serverZoneID;
        baseInfo.NationalFlag = _nationalFlag;
        baseInfo.CountryID = _countryID;
        GameSystem.Instance.PlayerInfo.Diamond = _diamond;
        GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId = _equippedTankID;
        NewbieGuideManager guide = GameSystem.Instance.NewbieGuideManager;
        guide.HasCompletedStatus = _guideStatus;
        // Clearing first makes the list equal the server's steps instead of adding to what an
        // earlier response left.
        guide.GuidedIndexList.Clear();
        guide.GuidedIndexList.AddRange(_guidedSteps);
        GameSystem.Instance.PlayerInfo.PlayerLegionInfoModel.LegionID = _legionID;
        GameSystem.Instance.PlayerInfo.PlayerLegionInfoModel.LegionJobType = (LegionJobType)_legionJobType;
        // The win and battle counts are set before the UI refresh below, so UpdatePlayerInfo can
        // show them.
        GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.OnRecivePlayerWinCount(_winCount, _joinBattleCount);
        // 已在大厅时首页立即按新的玩家信息刷新（还没进大厅时，进入首页时刷新）
        if (GameSystem.Instance.UIController.LobbyController != null)
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.UpdatePlayerInfo();
        }
        // 角色信息齐了，渠道 SDK 才能上报角色数据
        GameSystem.Instance.ExternalInteractionController.ExternalCaller.OnGameLoginComplate();
        // 新手战斗引导还没完成：向服务器要新手引导的虚拟匹配，匹配完成（605）后进入引导战斗
        if (_guideStatus < (int)Net.Model.GuideStatus.BattleGuideComplated)
        {
            // The values passed are -1, VirtualNewMatch, PVP mode and no PVE difficulty.
            GameSystem.Instance.NetworkProxy.BeginTeamMatch(-1, MatchMode.VirtualNewMatch, PlayModeType.PVPPlayMode, PVEDifficultyLevel.None);
        }
        return true;
    }
}
