/*
 * Builds binary request messages for the game server and sends them through a ClientNet
 * connection. Each public operation creates a RequestCommand with a command number, writes its
 * arguments in a fixed order, then calls Send. RequestCommand first writes a 13-byte header: a
 * start flag, a length placeholder, the command number and the player's UID. It then appends
 * fields, each multi-byte value in reversed BitConverter order (big-endian on a little-endian
 * host). On Send it patches the total length into the header and hands the bytes to the ClientNet
 * of GameSystem.Instance.NetworkProxy. While no client exists or it reports disconnected, commands
 * are built but dropped.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using Net.Model;
using System;
using UnityEngine;

/// <summary>
/// Owns at most one ClientNet reference at a time and a lazily created NetMessagePool. Every
/// request method returns void, so nothing here waits for or reads a reply; field order and width
/// in each method must match what the server reads for that command number.
/// </summary>
public class NetworkProxy
{
	/// <summary>
	/// Null before ConnectServer and after CloseServer. The nested RequestCommand.Send reads this
	/// private field directly through GameSystem.Instance.NetworkProxy, which C# allows because the
	/// command class is nested.
	/// </summary>
	private ClientNet _clientNet;
    /// <summary>
    /// Created on first read of NetMessagePool, so it stays null until something asks for it.
    /// </summary>
    private NetMessagePool _netMessagePool;

    public NetworkProxy() { }

    public NetMessagePool NetMessagePool
    {
        get
        {
            // First access creates the pool; later reads return the same instance.
            if (_netMessagePool == null) _netMessagePool = new NetMessagePool();
            return _netMessagePool;
        }
    }

    /// <summary>
    /// Creates a fresh ClientNet on every call and overwrites the field, so later sends go through
    /// the newest client. When onComplete runs is decided by ClientNet.
    /// </summary>
    public void ConnectServer(string ip, int port, Action onComplete)
    {
        _clientNet = new ClientNet();
        _clientNet.ConnectServer(ip, port, onComplete);
    }

    public void CloseServer()
    {
        // The null check lets CloseServer run before any connect or be called twice without error.
        if (_clientNet != null)
        {
            _clientNet.CloseSocket("CloseServer", false);
            // Clearing the field makes IsConnected return false, so every later Send is skipped
            // until ConnectServer runs again.
            _clientNet = null;
        }
    }

    public bool IsConnected
    {
        get
        {
            // With no client there is nothing to ask, so the answer is false without touching
            // ClientNet.
            if (_clientNet == null) return false;
            return _clientNet.IsConnected();
        }
    }

    #region operators

    /// <summary>
    /// Sends fixed test values only; the body layout is int, byte, long, string.
    /// </summary>
    public void SayHelloToServer(string helloString)
    {
        var command = RequestCommand.Create(10001);

        // Worked bytes: 1 gives 00 00 00 01, then 02, 123456789 gives 00 00 00 00 07 5B CD 15,
        // "hello world!" gives 00 0C plus 12 UTF-8 bytes. The body is 27 bytes, so the patched
        // length is 40 (00 28) including the 13-byte header.
        int a = 1;
        byte b = 2;
        long c = 123456789;
        string d = "hello world!";
        command.Write(a);
        command.Write(b);
        command.Write(c);
        command.Write(d);
        command.Send();
    }

    /// <summary>
    /// Layout: name string, join mode as one byte, icon string.
    /// </summary>
    public void CreateLegion(string legionName, LegionJoinMode legionJoinMode, string legionIcon)
    {
        var command = RequestCommand.Create(1100);

        command.Write(legionName);
        // The cast keeps only the low byte of the enum value, so mode values must stay within
        // 0–255.
        command.Write((byte)legionJoinMode);
        command.Write(legionIcon);
        command.Send();
    }

    public void SearchLegion(string legionName)
    {
        var command = RequestCommand.Create(1104);

        command.Write(legionName);
        command.Send();
    }

    /// <summary>
    /// The body is a single 8-byte ID.
    /// </summary>
    public void PageLegion(long maxLegionID)
    {
        var command = RequestCommand.Create(1102);

        command.Write(maxLegionID);
        command.Send();
    }

    public void ApplyJoinLegion(long legionId)
    {
        var command = RequestCommand.Create(1106);

        command.Write(legionId);
        command.Send();
    }

    /// <summary>
    /// No body: the message is just the 13-byte header, and the command number alone carries the
    /// request. The other parameterless requests below work the same way.
    /// </summary>
    public void GetLegionAction()
    {
        var command = RequestCommand.Create(1108);

        command.Send();
    }

    public void GetLegionUserList()
    {
        var command = RequestCommand.Create(1111);

        command.Send();
    }

    public void ModifyLegionName(string newLegionName)
    {
        var command = RequestCommand.Create(1113);

        command.Write(newLegionName);
        command.Send();
    }

    /// <summary>
    /// Writes the icon string first and the join-mode byte second, the reverse of how CreateLegion
    /// orders these two fields.
    /// </summary>
    public void ModifyLegionIcon(string newLegionIcon, LegionJoinMode newLegionJoinMode)
    {
        var command = RequestCommand.Create(1116);

        command.Write(newLegionIcon);
        command.Write((byte)newLegionJoinMode);
        command.Send();
    }

    public void ModifyLegionNotice(string newLegionNotice)
    {
        var command = RequestCommand.Create(1119);

        command.Write(newLegionNotice);
        command.Send();
    }

    /// <summary>
    /// User ID as 8 bytes, then the job type narrowed to one byte.
    /// </summary>
    public void ModifyLegionUserJobTitle(long userID, LegionJobType jobType)
    {
        var command = RequestCommand.Create(1122);

        command.Write(userID);
        command.Write((byte)jobType);
        command.Send();
    }

    public void KickLegionUser(long userID)
    {
        var command = RequestCommand.Create(1125);

        command.Write(userID);
        command.Send();
    }

    public void ApplyExitLegion()
    {
        var command = RequestCommand.Create(1129);

        command.Send();
    }

    /// <summary>
    /// Mode byte comes before the 8-byte action ID.
    /// </summary>
    public void ResponseApplyLegion(LegionActionMode legionAcitonMode, long legionActionID)
    {
        var command = RequestCommand.Create(1132);

        command.Write((byte)legionAcitonMode);
        command.Write(legionActionID);
        command.Send();
    }

    public void ApplyLegionGameRanking()
    {
        var command = RequestCommand.Create(1138);

        command.Send();
    }

    public void CsInvitationJoinLegion(long uid)
    {
        var command = RequestCommand.Create(1140);

        command.Write(uid);
        command.Send();
    }

    /// <summary>
    /// BinaryWriter stores the bool as one byte (1 for true, 0 for false), followed by two 8-byte
    /// IDs.
    /// </summary>
    public void CsIsAgreeJoinLegion(bool isAgree, long LegionID, long operatorID)
    {
        var command = RequestCommand.Create(1142);
        command.Write(isAgree);
        command.Write(LegionID);
        command.Write(operatorID);
        command.Send();
    }


    /// <summary>
    /// Writes item ID, an entry count, then per entry UID, PartMode as a 4-byte int and Redius,
    /// each using the Write overload that matches its declared type.
    /// </summary>
    public void SendExplodeInfo(int itemId, List<ExplodeItems> itemList)
    {
        var command = RequestCommand.Create(1405);
        command.Write(itemId);
        // The count is sent as one byte, so it matches the entries that follow only while the list
        // holds at most 255 items.
        command.Write((byte)itemList.Count);
        foreach (var item in itemList)
        {
            command.Write(item.UID);
            command.Write((int)item.PartMode);
            command.Write(item.Redius);
        }
        command.Send();
    }

    /// <summary>
    /// Shot ID as a length-prefixed string, then a 4-byte item ID.
    /// </summary>
    public void SendHitItem(string shootId, int itemId)
    {
        var command = RequestCommand.Create(1403);
        command.Write(shootId);
        command.Write(itemId);
        command.Send();
    }

    /// <summary>
    /// The name goes out as a 2-byte length plus UTF-8 bytes.
    /// </summary>
    public void SreachFriend(string name)
    {
        var command = RequestCommand.Create(200);
        command.Write(name);
        command.Send();
    }

    public void SendAddFriend(long uid)
    {
        var command = RequestCommand.Create(202);
        command.Write(uid);
        command.Send();
    }

    public void GetApplyList()
    {
        var command = RequestCommand.Create(204);
        command.Send();
    }

    /// <summary>
    /// The result is sent as a full 4-byte int after the 8-byte user ID.
    /// </summary>
    public void DealApplyFriend(long uid, int result)
    {
        var command = RequestCommand.Create(206);
        command.Write(uid);
        command.Write(result);
        command.Send();
    }

    public void GetFriendsList()
    {
        var command = RequestCommand.Create(208);
        command.Send();
    }

    public void DeleteFriend(long uid)
    {
        var command = RequestCommand.Create(210);
        command.Write(uid);
        command.Send();
    }

    public void ShieldFriend(long uid)
    {
        var command = RequestCommand.Create(212);
        command.Write(uid);
        command.Send();
    }

    public void GetShieldList()
    {
        var command = RequestCommand.Create(214);
        command.Send();
    }

    public void CancelShieldFriend(long uid)
    {
        var command = RequestCommand.Create(216);
        command.Write(uid);
        command.Send();
    }

    /// <summary>
    /// 获取随机姓名
    /// </summary>
    public void GetRandomNames()
    {
        // The stored language setting is cast to Unity's SystemLanguage and used to fetch the
        // language template whose id is sent.
        SystemLanguage systemLanguage = (SystemLanguage)GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType;
        var templete = GameSystem.Instance.ResourseManager.LanguageService.GetLanguageTemplate(systemLanguage);
        var command = RequestCommand.Create(104);
        // The template id is turned into text and parsed with byte.Parse, which throws unless it
        // reads as a whole number from 0 to 255.
        command.Write(byte.Parse(templete.id + string.Empty));
        command.Send();
    }

    /// <summary>
    /// Layout: name, server area int (default 1), platform type int, a fixed "zh_cn" string, then
    /// the language setting.
    /// </summary>
    public void CreateRole(string name, int serverArea = 1)
    {
        Logger.Log("开始创建角色：" + name);
        var command = RequestCommand.Create(102);
        command.Write(name);
        command.Write(serverArea);
        // The platform type enum is widened to a 4-byte int.
        command.Write((int)GameSystem.Instance.ExternalInteractionController.ExternalCaller.CurrentOPPlatformType);
        command.Write("zh_cn");
        // Which Write overload runs depends on the declared type of LanguageType.
        command.Write(GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType);
        command.Send();
    }

    /// <summary>
    /// The body is a single 4-byte flag ID.
    /// </summary>
    public void CreateNationalFlag(int nationalFlagID)
    {
        var command = RequestCommand.Create(3801);
        command.Write(nationalFlagID);
        command.Send();
    }

    /// <summary>
    /// Both enums go out as 4-byte ints.
    /// </summary>
    public void DelayDownloadComplate(MatchMode matchMode, PlayModeType playModeType)
    {
        var command = RequestCommand.Create(4001);
        command.Write((int)matchMode);
        command.Write((int)playModeType);
        command.Send();
    }

    #region 登录相关操作

    /// <summary>
    /// Login uses start flag 3. The body is platform type, the caller-built fields, a constant int,
    /// the country code, then a device platform code.
    /// </summary>
    public void Login(Action<IRequestCommond> buildLoginParam)
    {
        var command = RequestCommand.Create(100, 3);

        command.Write((int)GameSystem.Instance.ExternalInteractionController.ExternalCaller.CurrentOPPlatformType);
        // The caller's fields land between the platform type and the constant 1, so the builder
        // must write exactly what the server expects at that spot.
        buildLoginParam.Execute(command);

        // A constant int 1 always follows the caller's fields.
        command.Write(1);
        string countryCode = "zh_cn";
        // If GetCountryCode throws, the error is logged and "zh_cn" is sent instead, so login
        // still goes out.
        try
        {
            countryCode = GameSystem.Instance.ExternalInteractionController.ExternalCaller.GetCountryCode();
        }
        catch (Exception ex)
        {
            Logger.LogError("获取国家码发生了意外的错误：" + ex.Message);
        }
        command.Write(countryCode);
        int platform = 0;
        // Maps the runtime to a code: Android 1, iPhone 2, any other 3, so the editor or a desktop
        // build sends 3. CreateBill, CreateBillSpecial and GetPaySignCode repeat this mapping.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = 1;
                break;
            case RuntimePlatform.IPhonePlayer:
                platform = 2;
                break;
            default:
                platform = 3;
                break;
        }
        command.Write(platform);

        command.Send();
    }

    /// <summary>
    /// The account string is the whole body.
    /// </summary>
    public void BindAccount(string accString)
    {
        var command = RequestCommand.Create(119);

        command.Write(accString);

        command.Send();
    }

    /// <summary>
    /// Header only.
    /// </summary>
    public void GetPlayerInfo()
    {
        var command = RequestCommand.Create(107);

        command.Send();
    }

    #endregion 登录相关操作

    #region 坦克部件

    /// <summary>
    /// 操作坦克零件
    /// </summary>
    /// <param name="partID">零件TempleteID</param>
    public void OptionTankPart(int partID, OptionTankPartType optionType)
    {
        // Part ID as a 4-byte int, then the option type narrowed to one byte.
        var command = RequestCommand.Create(403);
        command.Write(partID);
        command.Write((byte)optionType);
        command.Send();
    }

    public void QuicklyComplateTankPart(int partID)
    {
        // The body is a single 4-byte part ID.
        var command = RequestCommand.Create(405);
        command.Write(partID);
        command.Send();
    }

    /// <summary>
    /// 坦克升级
    /// </summary>
    /// <param name="tankTemplateId"></param>
    public void TankUpgrade(int tankTemplateId)
    {
        // The body is a single 4-byte tank template ID.
        var command = RequestCommand.Create(407);
        command.Write(tankTemplateId);
        command.Send();
    }

    /// <summary>
    /// 购买石油
    /// </summary>
    public void BuyOil()
    {
        // Header only.
        var command = RequestCommand.Create(1501);
        command.Send();
    }

    /// <summary>
    /// 回收石油
    /// </summary>
    public void OilRecovery()
    {
        var command = RequestCommand.Create(1503);
        command.Send();
    }

    #endregion 坦克部件

    /// <summary>
    /// Layout: award flag byte, then the finish number as 2 bytes.
    /// </summary>
    public void CsNewbieGuideNumber(byte isAward, ushort finishNumber)
    {
        // The local guide status is set before Send, so it changes even when no connection exists
        // and the command is dropped.
        GameSystem.Instance.NewbieGuideManager.HasCompletedStatus = finishNumber;
        var command = RequestCommand.Create(2009);
        command.Write(isAward);
        command.Write(finishNumber);
        command.Send();
    }

    public void CsNewbieGuideLog(ushort num)
    {
        // The step number goes out as 2 bytes.
        var command = RequestCommand.Create(2015);
        command.Write(num);
        command.Send();
    }

    public void CsNewbieGuideTigger(params int[] stepList)
    {
        // Steps are added to the local guided list before sending, so the local list changes even
        // if the command is dropped.
        GameSystem.Instance.NewbieGuideManager.GuidedIndexList.AddRange(stepList);
        // The count is one byte, so more than 255 steps would send a count that no longer matches
        // the entries.
        byte triggerCount = (byte)stepList.Length;

        var command = RequestCommand.Create(2017);
        command.Write(triggerCount);
        for (int i = 0; i < stepList.Length; i++)
        {
            // Each step is cut to 2 bytes; for example 70000 would be sent as 4464.
            command.Write((ushort)stepList[i]);
        }
        command.Send();
    }

    public void CsModifyPlayerName(string name)
    {
        var command = RequestCommand.Create(2003);
        // Surrounding whitespace is trimmed before sending; a null name throws here.
        command.Write(name.Trim());
        command.Send();
    }

    public void RequestDailyAwardsList()
    {
        // Header only.
        var command = RequestCommand.Create(2500);

        command.Send();
    }

    public void RequestReceiveDailyAwards()
    {
        var command = RequestCommand.Create(2502);

        command.Send();
    }

    public void CsDailyTasksReward(int taskID)
    {
        // The body is a single 4-byte task ID.
        var command = RequestCommand.Create(1905);
        command.Write(taskID);
        command.Send();
    }

    public void CsReceiveAchievementReward(int ahievementTemplateID)
    {
        // The body is a single 4-byte achievement template ID.
        var command = RequestCommand.Create(2703);
        command.Write(ahievementTemplateID);
        command.Send();
    }

    public void CsSeeCharts(int chartsType)
    {
        // The charts type is sent as a 4-byte int.
        var command = RequestCommand.Create(2200);
        command.Write(chartsType);
        command.Send();
    }

    public void CsViewTankInfo(long UID)
    {
        // The body is a single 8-byte user ID.
        var command = RequestCommand.Create(3307);
        command.Write(UID);
        command.Send();
    }

    public void PickUPProp(long dropId)
    {
        // The body is a single 8-byte drop ID.
        var command = RequestCommand.Create(2101);
        command.Write(dropId);
        command.Send();
    }

    /// <summary>
    /// targetCount goes out as a byte, then the array through the IList&lt;long&gt; overload with
    /// its own 4-byte count. Two IDs give 02, 00 00 00 02, then 16 bytes.
    /// </summary>
    public void UseDropProp(int dropPropTemplateID, byte targetCount, long[] userId)
    {
        var command = RequestCommand.Create(2103);
        command.Write(dropPropTemplateID);
        command.Write(targetCount);
        command.Write(userId);
        command.Send();
    }

    /// <summary>
    /// operateType stays one byte, but operateState is widened to a 4-byte int.
    /// </summary>
    public void CsSendFriendOrTeamState(byte operateType, byte operateState)
    {
        var command = RequestCommand.Create(2005);
        command.Write(operateType);
        command.Write((int)operateState);
        command.Send();
    }

    public void GetMailList()
    {
        // Header only.
        var command = RequestCommand.Create(701);

        command.Send();
    }

    public void ViewMail(long mailId)
    {
        var command = RequestCommand.Create(703);
        // The body is a single 8-byte mail ID.
        command.Write(mailId);
        command.Send();
    }

    public void ApplySkillUpgrade(int tankTemplateID, int tankSkillTemplateID)
    {
        // Both template IDs are 4-byte ints.
        var command = RequestCommand.Create(502);
        command.Write(tankTemplateID);
        command.Write(tankSkillTemplateID);
        command.Send();
    }

    /// <summary>
    /// Sends both template IDs, then one byte for the cost choice.
    /// </summary>
    public void ReceiveSkillUpgrade(int tankTemlateID, int skillTemplateID, bool isCost)
    {
        var command = RequestCommand.Create(512);
        command.Write(tankTemlateID);
        command.Write(skillTemplateID);
        byte result = 0;
        // true becomes 1 and false becomes 2; neither choice sends 0.
        result = isCost ? (byte)1 : (byte)2;
        command.Write(result);
        command.Send();
    }

    #region 道具

    /// <summary>
    /// Template ID as 4 bytes, then the grid slot as one byte; SendPropUnLoad uses the same layout.
    /// </summary>
    public void SendPropEquipment(int daoJvTempleteID, byte daoJvGridIndex)
    {
        var command = RequestCommand.Create(1602);

        command.Write(daoJvTempleteID);
        command.Write(daoJvGridIndex);
        command.Send();
    }

    public void SendPropUnLoad(int daoJvTempleteID, byte daoJvGridIndex)
    {
        // Same layout as SendPropEquipment under another command number.
        var command = RequestCommand.Create(1613);

        command.Write(daoJvTempleteID);
        command.Write(daoJvGridIndex);
        command.Send();
    }

    public void SendDaoJvBuy(int daoJvTempleteID, int buyCount)
    {
        // Template ID, then the count as a 4-byte int.
        var command = RequestCommand.Create(1604);

        command.Write(daoJvTempleteID);
        command.Write(buyCount);
        command.Send();
    }

    public void SendDaoJvSale(int daoJvTempleteID, int saleCount)
    {
        // Template ID, then the sale count as a 4-byte int.
        var command = RequestCommand.Create(1606);

        command.Write(daoJvTempleteID);
        command.Write(saleCount);
        command.Send();
    }

    /// <summary>
    /// Template ID, then a byte count and that many 8-byte user IDs.
    /// </summary>
    public void UseDaoJv(int daoJvTempleteID, List<long> userIDList)
    {
        var command = RequestCommand.Create(1608);

        command.Write(daoJvTempleteID);
        byte userCount = 0;
        // A null list sends a count of 0 and no IDs. The byte count only matches the IDs that
        // follow for lists of up to 255 entries.
        if (userIDList != null) userCount = (byte)userIDList.Count;
        command.Write(userCount);
        if (userIDList != null)
        {
            for (int i = 0; i < userIDList.Count; i++)
            {
                command.Write(userIDList[i]);
            }
        }
        command.Send();
    }

    public void OpenProp(int propID, int openNum)
    {
        // Prop ID, then the open count, both as 4-byte ints.
        var command = RequestCommand.Create(1614);

        command.Write(propID);
        command.Write(openNum);

        command.Send();
    }

    #endregion 道具

    #region GM Chat

    public void SendHeartBeat(byte id)
    {
        // Uses start flag 2 with a single id byte. Create leaves this command out of its log line.
        var command = RequestCommand.Create(900, 2);
        command.Write(id);
        command.Send();
    }

    #endregion

    #region 坦克

    public void BuyTank(int tankID, int buyType)
    {
        // buyType is narrowed to one byte after the 4-byte tank ID.
        var command = RequestCommand.Create(411);
        command.Write(tankID);
        command.Write((byte)buyType);
        command.Send();
    }

    public void PutOnTank(int tankID)
    {
        // The body is a single 4-byte tank ID.
        var command = RequestCommand.Create(413);
        command.Write(tankID);
        command.Send();
    }

    public void GetTankRecycleInfo(int tankTempleteID)
    {
        // The body is a single 4-byte template ID.
        var command = RequestCommand.Create(419);
        command.Write(tankTempleteID);
        command.Send();
    }

    public void RecycleTank(int tankTempleteID, RecycleMode recycleMode)
    {
        // Template ID as 4 bytes, then the recycle mode as one byte.
        var command = RequestCommand.Create(421);
        command.Write(tankTempleteID);
        command.Write((byte)recycleMode);

        command.Send();
    }

    #endregion

    #region 聊天相关

    public void SendNianBao(string strNianBao)
    {
        // The text goes out as a length-prefixed UTF-8 string.
        var command = RequestCommand.Create(3502);
        command.Write(strNianBao);
        command.Send();
    }

    #endregion 聊天相关

    #region 科技

    /// <summary>
    /// 激活科技
    /// </summary>
    /// <param name="unlockTechItemCells"></param>
    public void UnlockTechCell(List<TechItemType> unlockTechItemCells)
    {
        // Unlike most lists here, the count is written as a 4-byte int.
        var command = RequestCommand.Create(801);
        // 要解锁的数量，可以批量解锁
        command.Write(unlockTechItemCells.Count);
        for (int i = 0; i < unlockTechItemCells.Count; i++)
        {
            // Each enum value is sent as a 4-byte int.
            var itemID = (int)unlockTechItemCells[i];
            command.Write(itemID);
        }
        command.Send();
    }

    public void UpdateTechItemEquipState(int techID, TechEquipState equipState)
    {
        // Tech ID as 4 bytes, then the equip state as one byte.
        var command = RequestCommand.Create(803);
        command.Write(techID);
        command.Write((byte)equipState);
        command.Send();
    }

    public void UpgradeTechItem(int techID)
    {
        // The body is a single 4-byte tech ID.
        var command = RequestCommand.Create(805);
        command.Write(techID);
        command.Send();
    }

    #endregion 科技

    #region 队伍

    /// <summary>
    /// 创建队伍（我要组队）
    /// </summary>
    /// <param name="matchMode">可选</param>
    /// <param name="playModeType">主模式</param>
    /// <param name="difficultyLevel">Single模式的难度</param>
    public void CreateRoom(MatchMode matchMode, PlayModeType playModeType, PVEDifficultyLevel difficultyLevel)
    {
        // matchMode is sent as 4 bytes, while playModeType and difficulty are one byte each. Other
        // commands send the same enums at different widths.
        var command = RequestCommand.Create(301);
        command.Write((int)matchMode);
        command.Write((byte)playModeType);
        command.Write((byte)difficultyLevel);
        command.Send();
    }

    /// <summary>
    /// Layout: room ID, the user list, nickname, then four 4-byte ints.
    /// </summary>
    public void InviteBattle(int roomID, List<long> userIDList, string curUserNickName, MatchMode matchMode, PlayModeType playModeType, int vipLevel, int tankTemplateID)
    {
        var command = RequestCommand.Create(305);
        command.Write(roomID);
        // The List<long> uses the IList<long> overload: a 4-byte count, then 8 bytes per ID.
        command.Write(userIDList);
        command.Write(curUserNickName);
        command.Write((int)matchMode);
        command.Write((int)playModeType);
        command.Write(vipLevel);
        command.Write(tankTemplateID);
        command.Send();
    }

    /// <summary>
    /// 加入队伍（点击队伍大厅的某个队伍）
    /// </summary>
    /// <param name="roomID">队伍ID</param>
    public void JoinTeam(int roomID)
    {
        // The body is a single 4-byte room ID.
        var command = RequestCommand.Create(307);
        command.Write(roomID);
        command.Send();
    }

    /// <summary>
    /// 把某某踢出队伍
    /// </summary>
    /// <param name="userID">玩家UserID</param>
    /// <param name="roomID">队伍ID</param>
    public void KickTeamUser(long userID, int roomID)
    {
        // The room ID is written before the user ID, the reverse of the parameter order.
        var command = RequestCommand.Create(313);
        command.Write(roomID);
        command.Write(userID);
        command.Send();
    }

    /// <summary>
    /// 看别人信息（弹出玩家信息Panel）
    /// </summary>
    /// <param name="uid"></param>
    public void SendShowPlayerInfo(long uid)
    {
        var command = RequestCommand.Create(2001);

        // The body is a single 8-byte user ID.
        command.Write(uid);
        command.Send();
    }

    public void SendShowLadderInfo(long uid)
    {
        var command = RequestCommand.Create(3303);

        // The body is a single 8-byte user ID.
        command.Write(uid);
        command.Send();
    }

    public void ActiveTiantiPromotion()
    {
        // Header only.
        var command = RequestCommand.Create(3301);
        command.Send();
    }

    /// <summary>
    /// 队伍中玩家状态改变
    /// </summary>
    /// <param name="roomID"></param>
    /// <param name="isReady">准备还是取消准备</param>
    public void ChangeTeamUserState(int roomID, bool isReady)
    {
        var command = RequestCommand.Create(309);
        command.Write(roomID);
        // The ready flag becomes one of two TeamState values, narrowed to one byte.
        var result = isReady ? (byte)TeamState.Ready : (byte)TeamState.NoReady;
        command.Write(result);
        command.Send();
    }

    #endregion 队伍

    #region 匹配队伍

    /// <summary>
    /// 开始匹配
    /// </summary>
    /// <param name="roomID"></param>
    /// <param name="matchMode">matchMode</param>
    /// <param name="playModeType">playModeType</param>
    /// <param name="difficultyLevel">单机时的难度</param>
    public void BeginTeamMatch(int roomID, MatchMode matchMode, PlayModeType playModeType, PVEDifficultyLevel difficultyLevel)
    {
        // Room ID and all three enums go out as 4-byte ints, unlike CreateRoom, which sends two of
        // them as bytes.
        var command = RequestCommand.Create(601);
        command.Write(roomID);
        command.Write((int)matchMode);
        command.Write((int)playModeType);
        command.Write((int)difficultyLevel);
        command.Send();
    }

    #endregion 匹配队伍

    #region 战场相关

    /// <summary>
    /// 玩家后台或挂起
    /// </summary>
    /// <param name="isGamePause"></param>
    public void PlayerMobileStateChanged(bool isGamePause, int battleID)
    {
        // The battle ID is written before the pause flag, the reverse of the parameter order.
        var command = RequestCommand.Create(641);
        command.Write(battleID);
        command.Write(isGamePause);
        command.Send();
    }

    /// <summary>
    /// 开始切换地图
    /// </summary>
    /// <param name="mapID"></param>
    public void BeginChangeMap(int mapID)
    {
        // The body is a single 4-byte map ID.
        var command = RequestCommand.Create(1310);
        command.Write(mapID);
        command.Send();
    }

    public void ChangeMatchMode(int roomID, MatchMode matchMode, PVEDifficultyLevel difficultyLevel)
    {
        // Room ID, matchMode as 4 bytes, then difficulty as one byte.
        var command = RequestCommand.Create(629);
        command.Write(roomID);
        command.Write((int)matchMode);
        command.Write((byte)difficultyLevel);
        command.Send();
    }

    /// <summary>
    /// 取消匹配(不匹配，并回到队伍)
    /// </summary>
    public void CancelMatch(int roomID)
    {
        // The body is a single 4-byte room ID.
        var command = RequestCommand.Create(613);
        command.Write(roomID);
        command.Send();
    }

    /// <summary>
    /// 退出队伍
    /// </summary>
    /// <param name="roomID"></param>
    public void ExitTeamLobby(int roomID)
    {
        // The body is a single 4-byte room ID.
        var command = RequestCommand.Create(317);
        command.Write(roomID);
        command.Send();
    }

    /// <summary>
    /// 切换坦克
    /// </summary>
    /// <param name="tankTemplateID"></param>
    public void ChangeEquippedTank(int roomID, int tankTemplateID)
    {
        // Room ID first, then the tank template ID, both 4-byte ints.
        var command = RequestCommand.Create(319);
        command.Write(roomID);
        command.Write(tankTemplateID);
        command.Send();
    }

    public void GetInviteFriendList(InviteListMode inviteListMode)
    {
        // The list mode is the only field, as one byte.
        var command = RequestCommand.Create(303);
        command.Write((byte)inviteListMode);
        command.Send();
    }

    #endregion 战场相关

    #region 战斗

    public void CompleteLoadBattle(int mapID, int roomID, int battleID, byte teamID)
    {
        // Three 4-byte ints, then the team ID as a single byte.
        var command = RequestCommand.Create(603);
        command.Write(mapID);
        command.Write(roomID);
        command.Write(battleID);
        command.Write(teamID);
        command.Send();
    }

    /// <summary>
    /// 获取同队玩家推荐信息（弹出玩家推荐PlayerInfoPanel）
    /// </summary>
    /// <param name="roomID"></param>
    public void GetPlayerReferrerInfo(int roomID, PlayModeType playModeType, MatchMode matchMode, PVEDifficultyLevel difficultylevel)
    {
        // Room ID, then matchMode before playModeType, the reverse of the parameter order, and
        // difficulty, all three as bytes.
        var command = RequestCommand.Create(333);
        command.Write(roomID);

        command.Write((byte)matchMode);
        command.Write((byte)playModeType);
        command.Write((byte)difficultylevel);
        command.Send();
    }

    public void SyncTankPosEuler(Vector3 pos, Vector3 bottomForward1000, Vector3 turretForward1000)
    {
    }

    /// <summary>
    /// Sends the movement snapshot: an action byte, move speed, three x/z pairs, then the two
    /// rotation speeds. Create leaves this command out of its log line.
    /// </summary>
    public void SyncTankAction(TankActionMode tankActionMode, float moveSpeed, float rotateSpeed, Vector3 fromPos, Vector3 fromBottomForward1000,
    float turretRotateSpeed, Vector3 fromTurretForward1000)
    {
        var command = RequestCommand.Create(609);

        command.Write((byte)tankActionMode);
        command.Write(moveSpeed);

        // Only x and z of each vector are sent; the y values never leave the client.
        command.Write(fromPos.x);
        command.Write(fromPos.z);

        command.Write(fromBottomForward1000.x);
        command.Write(fromBottomForward1000.z);

        command.Write(fromTurretForward1000.x);
        command.Write(fromTurretForward1000.z);

        // The rotation speeds come last, after all positions, not in their parameter positions.
        command.Write(rotateSpeed);
        command.Write(turretRotateSpeed);

        command.Send();
    }

    public void Fire(FireParamInfo fireParamInfo)
    {
        // Layout: fire position xyz and target xyz as floats, barrel index, skill and shot ID,
        // then the missile list.
        var command = RequestCommand.Create(1000);

        command.Write(fireParamInfo.FirePos.x);
        command.Write(fireParamInfo.FirePos.y);
        command.Write(fireParamInfo.FirePos.z);

        command.Write(fireParamInfo.FireTargetPos.x);
        command.Write(fireParamInfo.FireTargetPos.y);
        command.Write(fireParamInfo.FireTargetPos.z);

        // The Write overloads used for these three fields depend on their declared types in
        // FireParamInfo.
        command.Write(fireParamInfo.FireBarrelIndex);

        command.Write(fireParamInfo.FireSkill);

        command.Write(fireParamInfo.ShotID);

        // A null missile list sends a count of 0 and no entries.
        byte missileCount = 0;
        //继续写导弹集合
        if (fireParamInfo.MissileFireParamInfoList != null) missileCount = (byte)fireParamInfo.MissileFireParamInfoList.Count;
        command.Write(missileCount);

        // The loop runs to the byte count rather than the list length, so entries sent always
        // match the count, but at most 255 missiles travel.
        for (int i = 0; i < missileCount; i++)
        {
            MissileFireParamInfo missileParam = fireParamInfo.MissileFireParamInfoList[i];

            // Tag 1 marks a missile tracking a user, tag 2 one aimed at a position.
            byte aimTag = (byte)(missileParam.IsAimedUser ? 1 : 2);
            command.Write(aimTag);
            // The tag decides the next field: a user ID, or three float coordinates.
            if (missileParam.IsAimedUser)
            {
                command.Write(missileParam.TrackedUserID);
            }
            else
            {
                command.Write(missileParam.AimedPos.x);
                command.Write(missileParam.AimedPos.y);
                command.Write(missileParam.AimedPos.z);
            }
            command.Write(missileParam.MissileParam1);
            command.Write(missileParam.MissileParam2);
            command.Write(missileParam.FireBarrelIndex);
        }

        command.Send();
    }

    /// <summary>
    /// 用户被击中,这里只是Send，服务器判断该击中是否是合法的
    /// </summary>
    /// <param name="bulletIndex"></param>
    /// <param name="explotePos"></param>
    public void CurrentUserHit(string shotID, int bulletIndex, Vector3 explotePos, long fireUserID, List<PlayerAttackResultItemInfo> attackList)
    {
        // Layout: shot ID, explosion xyz as floats, a 4-byte entry count, then actor ID, part mode
        // as an int and distance per entry.
        var command = RequestCommand.Create(1002);

        command.Write(shotID);
        command.Write(explotePos.x);
        command.Write(explotePos.y);
        command.Write(explotePos.z);
        // Here the count is a 4-byte int, not a byte.
        command.Write(attackList.Count);
        for (int i = 0; i < attackList.Count; i++)
        {
            command.Write(attackList[i].ActorID);
            command.Write((int)attackList[i].AttackPartMode);
            command.Write(attackList[i].AttackDistance);
        }
        command.Send();
    }

    public void RequestRelive(bool isPay)
    {
        var command = RequestCommand.Create(1005);
        // A paid revive sends 2 and a free one 1, so true maps to 2 here, unlike ChangeOccupyState
        // and ReceiveSkillUpgrade.
        byte reliveType = isPay ? (byte)2 : (byte)1;
        command.Write(reliveType);
        command.Send();
    }

    public void ChangeOccupyState(bool isOccupyState)
    {
        var command = RequestCommand.Create(1200);
        // true sends 1, false sends 2.
        byte occupyType = (byte)(isOccupyState ? 1 : 2);
        command.Write(occupyType);
        command.Send();
    }

    public void ApplyExitBattle()
    {
        var command = RequestCommand.Create(615);

        command.Send();
    }

    public void GotoLobbyTeamComplate(int roomID)
    {
        var command = RequestCommand.Create(315);

        // The body is a single 4-byte room ID.
        command.Write(roomID);

        command.Send();
    }

    public void BuySkillCount(int skillID)
    {
        var command = RequestCommand.Create(1019);
        // The body is a single 4-byte skill ID.
        command.Write(skillID);
        command.Send();
    }

    public void CsLodingSpeed(byte loadingSpeed, int mapId)
    {
        // Loading speed as one byte, then the 4-byte map ID.
        var command = RequestCommand.Create(619);
        command.Write(loadingSpeed);
        command.Write(mapId);
        command.Send();
    }

    public void SendPartnerCommandMsg(int bid)
    {
        var command = RequestCommand.Create(2600);
        // The body is a single 4-byte value.
        command.Write(bid);
        command.Send();
    }

    public void GetBattleRank(int battleId)
    {
        var command = RequestCommand.Create(1011);

        // The body is a single 4-byte battle ID.
        command.Write(battleId);

        command.Send();
    }

    #endregion 战斗

    #region 聊天

    /// <summary>
    /// 上层只负责发送消息过来，不需要自己显示
    /// 发送聊天消息，本端发送的，服务器已过滤掉了
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="content"></param>
    public void SendChat(ChatChannelType channel, string content, ChatHyperlinkType hyperLinkType, long id, int messageId)
    {
        // Layout: channel byte, message ID, content string, hyperlink type byte, then an 8-byte id
        // for some channels only.
        var command = RequestCommand.Create(1702);

        command.Write((byte)channel);
        command.Write(messageId);
        command.Write(content);
        command.Write((byte)hyperLinkType);
        // Team, Private and Recruitment fall through to the same case, so all three append the
        // 8-byte id.
        switch (channel)
        {
            case ChatChannelType.Team:

            case ChatChannelType.Private:

            case ChatChannelType.Recruitment:

                command.Write(id);
                break;
            // Every other channel ends after the hyperlink byte, and the id argument is left out.
            default:
                break;
        }

        command.Send();
    }
    #endregion 聊天

    public void CsLoginBanShuOrDuiWai(string userName, string pwd, int verType)
    {
        // Uses start flag 3, as Login does. The body is two length-prefixed strings and a 4-byte
        // int.
        var command = RequestCommand.Create(110, 3);

        command.Write(userName);
        command.Write(pwd);
        command.Write(verType);
        command.Send();
    }

    public void GetNoticeContent(byte languageIndex)
    {
        // The language index is the whole body, as one byte.
        var command = RequestCommand.Create(2802);
        command.Write(languageIndex);
        command.Send();
    }

    /// <summary>
    /// 购买PC商品
    /// </summary>
    /// <param name="shopTempleteID"></param>
    public void PCBuyShopItem(int shopTempleteID)
    {
        var command = RequestCommand.Create(2901);

        // The body is a single 4-byte shop template ID.
        command.Write(shopTempleteID);
        command.Send();
    }

    /// <summary>
    /// 创建支付订单
    /// </summary>
    /// <param name="shopTemplateID"></param>
    /// <param name="price"></param>
    public void CreateBill(int shopTemplateID, int price)
    {
        // Template ID, price, then the same 1/2/3 platform code as Login.
        var command = RequestCommand.Create(2905);
        command.Write(shopTemplateID);
        command.Write(price);
        int platform = 0;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = 1;
                break;
            case RuntimePlatform.IPhonePlayer:
                platform = 2;
                break;
            default:
                platform = 3;
                break;
        }
        command.Write(platform);
        command.Send();
    }

    public void CreateBillSpecial(int shopTemplateID, int price, params string[] extraParams)
    {
        // Same start as CreateBill, followed by a 4-byte count and that many strings.
        var command = RequestCommand.Create(2916);

        command.Write(shopTemplateID);
        command.Write(price);
        int platform = 0;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = 1;
                break;
            case RuntimePlatform.IPhonePlayer:
                platform = 2;
                break;
            default:
                platform = 3;
                break;
        }
        command.Write(platform);

        // A null array sends count 0. Two extra strings send 00 00 00 02 followed by both
        // length-prefixed strings.
        command.Write(extraParams == null ? 0 : extraParams.Length);
        if (extraParams != null && extraParams.Length > 0)
        {
            for (int i = 0; i < extraParams.Length; i++)
            {
                command.Write(extraParams[i]);
            }
        }
        command.Send();
    }

    /// <summary>
    /// 服务器将商品列表发来之后拉取商品列表
    /// </summary>
    public void GetShopTemplateList()
    {
        var command = RequestCommand.Create(2907);
        // Header only.
        command.Send();
    }

    /// <summary>
    /// IPhone
    /// </summary>
    public void OnAppstoreGetReceiptInfo(long billID, string appstoreReceiptString, int zoneID)
    {
        // Uses start flag 6. Bill ID, receipt string, then the zone ID.
        var command = RequestCommand.Create(2911, 6);

        command.Write(billID);
        command.Write(appstoreReceiptString);
        command.Write(zoneID);
        command.Send();
    }

    public void GetPaySignCode(int platformID, long billID, int shopItemID, string time, params KeyValuePair<string, string>[] args)
    {
        // Layout: platform ID, pair count, the key/value strings, bill ID, shop item ID, time
        // string, then the runtime platform code.
        var command = RequestCommand.Create(2913);
        command.Write(platformID);
        // Each pair writes its key and then its value, so the server reads 2 × count strings after
        // the count.
        command.Write(args.Length);
        for (int i = 0; i < args.Length; i++)
        {
            command.Write(args[i].Key);
            command.Write(args[i].Value);
        }
        command.Write(billID);
        command.Write(shopItemID);
        command.Write(time);

        int platform = 0;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = 1;
                break;
            case RuntimePlatform.IPhonePlayer:
                platform = 2;
                break;
            default:
                platform = 3;
                break;
        }
        command.Write(platform);
        command.Send();
    }

    public void SendTankControlMode(byte tankControlMode, string playerName, int trenchTag)
    {
        // Mode byte, player name string, then a 4-byte int.
        var command = RequestCommand.Create(3000);
        command.Write(tankControlMode);
        command.Write(playerName);
        command.Write(trenchTag);
        command.Send();
    }

    public void CsGetModuleStateInfo()
    {
        // Header only.
        var command = RequestCommand.Create(2903);
        command.Send();
    }

    public void CsReceiveActiveReward(int activityTempleteID)
    {
        var command = RequestCommand.Create(3201);
        // The body is a single 4-byte activity template ID.
        command.Write(activityTempleteID);
        command.Send();
    }

    public void UpdateActivityMarqueueData()
    {
        // Header only.
        var command = RequestCommand.Create(9000);
        command.Send();
    }

    public void CsSendFeedBack(FeedBackInfo feedBackInfo)
    {
        // Fields go out in the order shown; the overloads used for TrenchTag and PlayerLevel
        // depend on their declared types.
        var command = RequestCommand.Create(3100);
        command.Write(feedBackInfo.TrenchTag);

        command.Write(feedBackInfo.PlayerName);
        command.Write(feedBackInfo.PlayerLevel);
        command.Write(feedBackInfo.FeedBackTitle);
        command.Write(feedBackInfo.FeedBackQQ);
        command.Write(feedBackInfo.FeedBackEmail);
        command.Write(feedBackInfo.FeedBackContent);

        command.Send();
    }

    public void ReportUserDeviceInfo(string deviceID, DeviceOSType deviceOSType, string deviceOSVersion, string deviceType)
    {
        // The OS type is narrowed to one byte, between the device ID and the OS version strings.
        var command = RequestCommand.Create(3400);
        command.Write(deviceID);
        command.Write((byte)deviceOSType);
        command.Write(deviceOSVersion);
        command.Write(deviceType);
        command.Send();
    }

    public void SendCDKEY(string cdKEY)
    {
        var command = RequestCommand.Create(3500);
        // The key goes out as a single length-prefixed string.
        command.Write(cdKEY);
        command.Send();
    }

    public void GetSevenLoginAward(int sevenAwardID)
    {
        var command = RequestCommand.Create(3603);
        // The body is a single 4-byte award ID.
        command.Write(sevenAwardID);
        command.Send();
    }

    #region 守卫荣耀模式

    /// <summary>
    /// 获取可参加守卫荣耀模式的列表
    /// </summary>
    public void GetGuardGloryTeam()
    {
        // Header only.
        var command = RequestCommand.Create(325);
        command.Send();
    }

    /// <summary>
    /// 快速组队
    /// </summary>
    public void BeginQuickJoinTeam()
    {
        // Header only.
        var command = RequestCommand.Create(327);
        command.Send();
    }

    /// <summary>
    /// 我有1个队伍，我要创建队伍，发消息给服务器，服务器判断当前是否是活动时间，创建  TimeandWave
    /// </summary>
    public void ResetCountsForGuardGlory()
    {
        // Header only.
        var command = RequestCommand.Create(329);
        command.Send();
    }

    #endregion 守卫荣耀模式

    #region 闪电战

    /// <summary>
    /// 开始闪电战
    /// </summary>
    /// <param name="battleCount"></param>
    /// <param name="curDifficultyLevel"></param>
    public void BeginLightningBattle(byte battleCount, byte curDifficultyLevel)
    {
        // Both values go out as single bytes.
        var command = RequestCommand.Create(1035);
        command.Write(battleCount);
        command.Write(curDifficultyLevel);
        command.Send();
    }

    #endregion

    #region 兑换码兑换

    /// <summary>
    /// 申请兑换
    /// </summary>
    /// <param name="exchangeNum">兑换码</param>
    /// <param name="exchangeType">兑换奖励的类型</param>
    public void GetExchangeCoin(Int16 exchangeNum, ExchangeCoinType exchangeType)
    {
        var command = RequestCommand.Create(3701);
        // The Int16 to UInt16 cast keeps the same bits, so -1 is sent as FF FF.
        command.Write((UInt16)exchangeNum);
        command.Write((byte)exchangeType);
        command.Send();
    }

    #endregion

    #region 芯片抽取

    /// <summary>
    /// 从芯片核心购买芯片
    /// </summary>
    /// <param name="chipBuyType">一次还是十次</param>
    public void GetAwardResultOnBuyChipCore(enumChipBuyType chipBuyType)
    {
        var command = RequestCommand.Create(4201);
        // The buy type is the whole body, as one byte.
        command.Write((byte)chipBuyType);
        command.Send();
    }

    #endregion

    #region 月卡相关

    /// <summary>
    /// 领取月卡奖励
    /// </summary>
    public void GetMonthCardReward()
    {
        var command = RequestCommand.Create(3901);
        // Header only.
        command.Send();
    }

    #endregion

    #region 芯片相关

    /// <summary>
    /// 战车芯片装载
    /// </summary>
    /// <param name="chipId">装载的芯片Id</param>
    /// <param name="chipIndex">装载到芯片位置</param>
    /// <param name="severID">芯片编号</param>
    public void LoadChip(int chipId, int chipIndex, int severID)
    {
        // Three 4-byte ints, in parameter order.
        var command = RequestCommand.Create(4101);
        command.Write(chipId);
        command.Write(chipIndex);
        command.Write(severID);
        command.Send();
    }

    /// <summary>
    /// 卸载卡坦芯片
    /// </summary>
    /// <param name="chipId"></param>
    /// <param name="chipIndex"></param>
    public void UnloadChip(int chipId, int chipIndex, int severID)
    {
        // Same three-int layout as LoadChip.
        var command = RequestCommand.Create(4103);
        command.Write(chipId);
        command.Write(chipIndex);
        command.Write(severID);
        command.Send();
    }

    /// <summary>
    /// 芯片上锁
    /// </summary>
    public void LockChip(int chipid, int severid)
    {
        // Two 4-byte ints.
        var command = RequestCommand.Create(4105);
        command.Write(chipid);
        command.Write(severid);
        command.Send();
    }

    /// <summary>
    /// 解锁芯片
    /// </summary>
    public void UnLockChip(int chipid, int severid)
    {
        // Two 4-byte ints.
        var command = RequestCommand.Create(4107);
        command.Write(chipid);
        command.Write(severid);
        command.Send();
    }

    /// <summary>
    /// 切换芯片
    /// </summary>
    /// <param name="replacedChipId"></param>
    /// <param name="replacedSeverid"></param>
    /// <param name="index"></param>
    /// <param name="chipId"></param>
    /// <param name="severid"></param>
    public void ReplaceChip(int replacedChipId, int replacedSeverid, int index, int chipId, int severid)
    {
        // The replaced chip's pair comes first, then the slot index, then the new chip's pair.
        var command = RequestCommand.Create(4109);
        command.Write(replacedChipId);
        command.Write(replacedSeverid);
        command.Write(index);
        command.Write(chipId);
        command.Write(severid);
        command.Send();
    }

    /// <summary>
    /// 芯片升级操作
    /// </summary>
    /// <param name="MainSeverId">主芯片的ID</param>
    /// <param name="upgradedCount">被吃的数量</param>
    /// <param name="upgradedArr">被吃的芯片ID数组</param>
    public void ChipUpgrade(int MainSeverId, int upgradedCount, int[] upgradedArr)
    {
        // Main ID and count, then that many 4-byte IDs from the array.
        var command = RequestCommand.Create(4120);
        command.Write(MainSeverId);
        command.Write(upgradedCount);
        // The loop follows upgradedCount, not the array length, so the array must hold at least
        // that many entries.
        for (int i = 0; i < upgradedCount; i++)
        {
            command.Write(upgradedArr[i]);
        }
        command.Send();
    }

    /// <summary>
    /// 芯片库扩容
    /// </summary>
    public void ChipLibraryExpand(int times)
    {
        var command = RequestCommand.Create(4122);
        // The body is a single 4-byte count.
        command.Write(times);
        command.Send();
    }

    #endregion 芯片相关

    #region 应用宝通信

    /// <summary>
    /// Logs the call with openkey shown as asterisks and no payToken value. All twelve fields are
    /// then sent in parameter order under start flag 6: ten strings, then two 4-byte ints.
    /// </summary>
    public void YingYongBaoPaySuccessed(string uuid, string platformType, string sessionid, string sessiontype, string openid, string openkey, string payToken, string pf, string pfkey, string zoneid, int shopid, int payChannel)
    {
        Logger.Log("YingYongBaoPaySuccessed");
        Logger.Log("uuid:" + uuid + ",platformType:" + platformType
        + ",sessionid:" + sessionid + ",sessiontype:" + sessiontype + ",openid:" + openid + ",openkey:***" + ",payToken:"
        + ",pf:" + pf + ",pfkey:" + pfkey + ",zoneid:" + zoneid + ",shopid:" + shopid + ",payChannel:" + payChannel);

        var command = RequestCommand.Create(2918, 6);

        command.Write(uuid);
        command.Write(platformType);
        command.Write(sessionid);
        command.Write(sessiontype);
        command.Write(openid);
        command.Write(openkey);
        command.Write(payToken);
        command.Write(pf);
        command.Write(pfkey);
        command.Write(zoneid);
        command.Write(shopid);
        command.Write(payChannel);
        command.Send();
    }

    #endregion 应用宝

    #endregion operators

    /// <summary>
    /// Serializes one request. Create writes the header, the Write overloads append fields, and
    /// Send patches the length and hands off the bytes. Each instance is meant for one message.
    /// </summary>
    private class RequestCommand : IRequestCommond
    {
        /// <summary>
        /// Command number, written into the header as 2 bytes.
        /// </summary>
        private ushort _cmdType;
        /// <summary>
        /// Holds the whole message, header included; ToArray in GetBuffer returns all of it.
        /// </summary>
        private readonly MemoryStream _stream = new MemoryStream();
        /// <summary>
        /// Bound to _stream in initHead; every Write overload goes through it.
        /// </summary>
        private BinaryWriter _buffer;
        /// <summary>
        /// Stays 1 unless the two-argument Create sets another flag before the header is written.
        /// </summary>
        private byte _startFlag = 1;

        /// <summary>
        /// The private constructor forces all creation through Create, which guarantees the header
        /// is in place.
        /// </summary>
        private RequestCommand() { }

        /// <summary>
        /// Logs the command number, sets it, and writes the header with the default flag 1.
        /// </summary>
        public static RequestCommand Create(ushort cmdType)
        {
            // The two numbers used by SendHeartBeat and SyncTankAction are left out of the log.
            if (cmdType != 900 && cmdType != 609)
            {
                Logger.Log("发送 [" + cmdType + "] 协议");
            }


            RequestCommand command = new RequestCommand();
            command._cmdType = cmdType;
            command.initHead();
            return command;
        }

        /// <summary>
        /// Like the one-argument Create, but the start flag is set before initHead because the
        /// header is written from it.
        /// </summary>
        public static RequestCommand Create(ushort cmdType, byte startFlag)
        {
            if (cmdType != 900 && cmdType != 609)
            {
                Logger.Log("发送 [" + cmdType + "] 协议");
            }

            RequestCommand command = new RequestCommand();
            command._cmdType = cmdType;
            // Must be set before initHead, which writes the flag as the first byte.
            command._startFlag = startFlag;
            command.initHead();
            return command;
        }

        /// <summary>
        /// Fixed header layout: offset 0 is the flag, 1–2 the length, 3–4 the command number, 5–12
        /// the UID. The body starts at offset 13.
        /// </summary>
        private void initHead()
        {
            _buffer = new BinaryWriter(_stream);

            this.Write(_startFlag);

            // Zero placeholder for the length, overwritten in GetBuffer once the full size is
            // known.
            ushort l = 0;
            this.Write(l);

            this.Write(_cmdType);

            // The player UID is read when the command is created, so requests built before the UID
            // is set carry whatever value it holds then.
            long uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
            this.Write(uid);
        }

        /// <summary>
        /// Writes the 4 BitConverter bytes reversed; on a little-endian host 1 becomes 00 00 00 01.
        /// </summary>
        public void Write(int i)
        {
            byte[] b = BitConverter.GetBytes(i);
            _buffer.Write(b[3]);
            _buffer.Write(b[2]);
            _buffer.Write(b[1]);
            _buffer.Write(b[0]);
        }

        /// <summary>
        /// List form: a 4-byte count, then each item, so an empty list sends just 00 00 00 00. The
        /// other IList overloads follow the same pattern.
        /// </summary>
        public void Write(IList<int> list)
        {
            int c = list.Count;
            this.Write(c);
            for (int i = 0; i < list.Count; i++)
            {
                this.Write(list[i]);
            }
        }

        /// <summary>
        /// Writes the 8 bytes reversed, most significant first on a little-endian host.
        /// </summary>
        public void Write(long l)
        {
            byte[] b = BitConverter.GetBytes(l);
            _buffer.Write(b[7]);
            _buffer.Write(b[6]);
            _buffer.Write(b[5]);
            _buffer.Write(b[4]);
            _buffer.Write(b[3]);
            _buffer.Write(b[2]);
            _buffer.Write(b[1]);
            _buffer.Write(b[0]);
        }

        public void Write(IList<long> list)
        {
            int c = list.Count;
            this.Write(c);
            for (int i = 0; i < list.Count; i++)
            {
                this.Write(list[i]);
            }
        }

        /// <summary>
        /// IEEE single bytes reversed: 1.0f becomes 3F 80 00 00.
        /// </summary>
        public void Write(float f)
        {
            byte[] b = BitConverter.GetBytes(f);
            _buffer.Write(b[3]);
            _buffer.Write(b[2]);
            _buffer.Write(b[1]);
            _buffer.Write(b[0]);
        }

        public void Write(IList<float> list)
        {
            int c = list.Count;
            this.Write(c);
            for (int i = 0; i < list.Count; i++)
            {
                this.Write(list[i]);
            }
        }

        /// <summary>
        /// Raw single byte with no conversion.
        /// </summary>
        public void Write(byte b)
        {
            _buffer.Write(b);
        }

        public void Write(IList<byte> list)
        {
            int c = list.Count;
            this.Write(c);
            for (int i = 0; i < list.Count; i++)
            {
                this.Write(list[i]);
            }
        }

        /// <summary>
        /// Two bytes reversed: 1100 (0x044C) becomes 04 4C.
        /// </summary>
        public void Write(ushort u)
        {
            byte[] b = BitConverter.GetBytes(u);
            _buffer.Write(b[1]);
            _buffer.Write(b[0]);
        }

        public void Write(IList<ushort> list)
        {
            int c = list.Count;
            this.Write(c);
            for (int i = 0; i < list.Count; i++)
            {
                this.Write(list[i]);
            }
        }

        /// <summary>
        /// A 2-byte UTF-8 byte length, then the bytes; "hi" becomes 00 02 68 69. Null and empty
        /// both send 00 00, so the server cannot tell them apart.
        /// </summary>
        public void Write(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                byte[] strBuffer = Encoding.UTF8.GetBytes(str);
                // The length counts UTF-8 bytes, not characters; "é" counts as 2.
                ushort l = (ushort)strBuffer.Length;
                this.Write(l);
                _buffer.Write(strBuffer);
            }
            else
            {
                this.Write((ushort)0);
            }
        }

        public void Write(IList<string> list)
        {
            int c = list.Count;
            this.Write(c);
            for (int i = 0; i < list.Count; i++)
            {
                this.Write(list[i]);
            }
        }

        /// <summary>
        /// BinaryWriter writes a bool as one byte, 1 or 0.
        /// </summary>
        public void Write(bool b)
        {
            _buffer.Write(b);
        }

        public void Write(IList<bool> list)
        {
            int c = list.Count;
            this.Write(c);
            for (int i = 0; i < list.Count; i++)
            {
                this.Write(list[i]);
            }
        }


        /// <summary>
        /// Patches the real total length over the header placeholder and returns the whole message.
        /// </summary>
        private byte[] GetBuffer()
        {
            // The length field is 2 bytes, so the whole message, header included, must stay at or
            // under 65535 bytes.
            if (_stream.Length > 65535)
            {
                Logger.LogError("发送给服务器的一条消息长度 〉 65535,这按照约定不支持,当前数据长度：" + _stream.Length);
                return null;
            }

            // A header plus one int body is 17 bytes, so 00 11 is written at offsets 1–2.
            ushort l = (ushort)_stream.Length;

            // Seeking to offset 1 makes the next Write overwrite the placeholder rather than
            // append.
            _buffer.Seek(1, SeekOrigin.Begin);

            this.Write(l);

            // The writer is flushed so every buffered byte reaches the stream before ToArray
            // copies it.
            _buffer.Flush();
            _stream.Flush();

            return _stream.ToArray();
        }

        /// <summary>
        /// Goes through the global GameSystem.Instance.NetworkProxy, not the proxy that built the
        /// command. When it is not connected, the message is silently not sent.
        /// </summary>
        public void Send()
        {
            if (GameSystem.Instance.NetworkProxy.IsConnected)
            {
                GameSystem.Instance.NetworkProxy._clientNet.C2S(GetBuffer());
            }
        }

    }
}
