using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

/// <summary>
/// 服务器消息的注册表（协议号 -> 应答命令类）和接收队列
/// 接收线程放入，NetMessageController 在主循环上取出
/// </summary>
public class NetMessagePool
{
    #region 消息注册表

    /// <summary>
    /// 协议号 -> 应答命令类。请求 N 的应答为 N+1；服务器主动推送的消息使用其所属模块旁边空闲的协议号。
    /// 各模块的应答命令都在这里登记，一行一条。
    /// </summary>
    private static readonly Dictionary<ushort, Type> _commandTable = new Dictionary<ushort, Type>
    {
        // ---- 登记行开始（每行：协议号, 命令类, 注释） ----

        // 好友
        { 201, typeof(ScSearchFriend) },                // 200 SreachFriend 按名字搜索玩家
        { 203, typeof(ScAddFriend) },                   // 202 SendAddFriend 发出好友申请
        { 205, typeof(ScGetApplyList) },                // 204 GetApplyList 好友申请列表
        { 207, typeof(ScDealApplyFriend) },             // 206 DealApplyFriend 同意/拒绝申请
        { 209, typeof(ScGetFriendsList) },              // 208 GetFriendsList 好友列表
        { 211, typeof(ScDeleteFriend) },                // 210 DeleteFriend 删除好友
        { 213, typeof(ScShieldFriend) },                // 212 ShieldFriend 屏蔽玩家
        { 215, typeof(ScGetShieldList) },               // 214 GetShieldList 屏蔽列表
        { 217, typeof(ScCancelShieldFriend) },          // 216 CancelShieldFriend 解除屏蔽

        // 聊天
        { 1703, typeof(ScChat) },                       // 1702 SendChat 聊天消息（含自己的发言）

        // 队伍
        { 302, typeof(ScCreateRoom) },                  // 301 CreateRoom 创建房间的应答
        { 304, typeof(ScGetInviteFriendList) },         // 303 GetInviteFriendList 可邀请玩家列表
        { 306, typeof(ScInviteBattle) },                // 305 InviteBattle 的邀请，发给被邀请人
        { 308, typeof(ScJoinTeam) },                    // 307 JoinTeam 加入队伍的应答
        { 310, typeof(ScChangeTeamUserState) },         // 309 ChangeTeamUserState 准备/取消准备
        { 311, typeof(ScRefreshTeamInfo) },             // 推送：队伍成员变化
        { 314, typeof(ScKickTeamUser) },                // 313 KickTeamUser 踢出队员
        { 316, typeof(ScGotoLobbyTeamComplate) },       // 315 GotoLobbyTeamComplate 回到队伍大厅
        { 318, typeof(ScExitTeamLobby) },               // 317 ExitTeamLobby 退出队伍
        { 320, typeof(ScChangeEquippedTank) },          // 319 ChangeEquippedTank 队伍内换坦克
        { 330, typeof(ScResetCountsForGuardGlory) },    // 329 ResetCountsForGuardGlory 守卫荣耀进入条件
        { 331, typeof(ScDefenseWaveTimeInfo) },         // 推送（守卫荣耀）：各波次开始时间
        { 332, typeof(ScDefenseWaveWillComming) },      // 推送（守卫荣耀）：本波怪物即将到达

        // 坦克
        { 401, typeof(ScTankChange) },                  // 推送：坦克部件信息改变
        { 408, typeof(ScTankEvolution) },               // 407 TankUpgrade 坦克进化

        // 匹配、加载与战斗
        { 602, typeof(ScBeginTeamMatch) },              // 601 BeginTeamMatch 开始匹配
        { 605, typeof(ScTeamMatchComplete) },           // 推送：匹配完成，带对战名单
        { 606, typeof(ScUpdateUsersInfoOnMatching) },   // 推送：匹配中的队伍信息
        { 607, typeof(ScUserJoinBattle) },              // 推送：玩家进入战场
        { 608, typeof(ScAllPlayerJoinBattleComplate) }, // 推送：全部玩家进入战场
        { 610, typeof(ScSyncTankAction) },              // 609 SyncTankAction 其他玩家的移动同步
        { 614, typeof(ScCancelMatch) },                 // 613 CancelMatch 取消匹配
        { 616, typeof(ScApplyExitGame) },               // 615 ApplyExitBattle 退出战斗
        { 620, typeof(ScLoadingComplate) },             // 619 CsLodingSpeed 各玩家的加载进度
        { 621, typeof(ScBattleLoadingTimeout) },        // 推送：加载战场超时
        { 630, typeof(ScChangeMatchMode) },             // 629 ChangeMatchMode 切换匹配模式

        // 科技
        { 802, typeof(ScUnlockTechCell) },              // 801 UnlockTechCell 解锁科技
        { 804, typeof(ScChangeTechEquipState) },        // 803 UpdateTechItemEquipState 装备/卸下科技
        { 806, typeof(ScUpgradeTech) },                 // 805 UpgradeTechItem 升级科技
        { 807, typeof(ScGetTechInfoList) },             // 推送：全部科技信息

        // 登录与支付（平台）
        { 101, typeof(ScLogin) },                       // 100 Login 登录的应答
        { 2906, typeof(ScCreateBill) },                 // 2905 CreateBill 创建支付订单的应答
        { 2917, typeof(ScCreateBillSpecial) },          // 2916 CreateBillSpecial 创建特殊支付订单的应答

        // 战斗
        { 1001, typeof(ScUserFire) },                   // 1000 Fire 开火（也推送给其他玩家）
        { 1003, typeof(ScUserHitResult) },              // 1002 CurrentUserHit 击中结果
        { 1006, typeof(ScUserRelive) },                 // 1005 RequestRelive 玩家复活
        { 1007, typeof(ScDeathShowRecordWindow) },      // 推送：死亡，打开复活倒计时的战绩面板
        { 1008, typeof(ScBattleEndRank) },              // 推送：战斗结束的最终排名
        { 1009, typeof(ScKillCount) },                  // 推送：两队的击杀数
        { 1010, typeof(ScBattleAwards) },               // 推送：战斗结算奖励
        { 1012, typeof(ScGetBattleRank) },              // 1011 GetBattleRank 查看战绩
        { 1013, typeof(ScUpdateFighterInfo) },          // 推送：玩家属性（生命）变化
        { 1014, typeof(ScUserGetBuff) },                // 推送：得到 buff
        { 1015, typeof(ScUserRemoveBuff) },             // 推送：移除 buff
        { 1016, typeof(ScOccupyFlagInfo) },             // 推送（夺旗）：各方的占旗进度

        // 玩家信息、道具、每日任务、成就、活动、七日登录、查看坦克、芯片（大厅界面）
        { 108, typeof(ScGetPlayerInfo) },               // 107 GetPlayerInfo 玩家信息
        { 1600, typeof(ScPropList) },                   // 推送：玩家的道具
        { 1603, typeof(ScPropEquipment) },              // 1602 SendPropEquipment 装备道具
        { 1605, typeof(ScDaoJvBuy) },                   // 1604 SendDaoJvBuy 购买道具
        { 1607, typeof(ScDaoJvSale) },                  // 1606 SendDaoJvSale 出售道具
        { 1614, typeof(ScPropUnLoad) },                 // 1613 SendPropUnLoad 卸下道具
        { 1615, typeof(ScOpenProp) },                   // 1614 OpenProp 开道具箱
        { 1901, typeof(ScDailyTasksInfo) },             // 推送：全部每日任务
        { 1902, typeof(ScDailyTasksStateChange) },      // 推送：每日任务进度改变
        { 1906, typeof(ScDailyTasksRewardReturn) },     // 1905 CsDailyTasksReward 领取每日任务奖励
        { 2701, typeof(ScAchievementInfo) },            // 推送：全部成就
        { 2702, typeof(ScAchievementState) },           // 推送：成就进度改变
        { 2704, typeof(ScOnRecevieAchievementReward) }, // 2703 CsReceiveAchievementReward 领取成就奖励
        { 3202, typeof(ScReceiveActiveReward) },        // 3201 CsReceiveActiveReward 领取活动奖励
        { 3203, typeof(ScSyncActivityState) },          // 推送：活动状态
        { 3204, typeof(ScUpdateActivityTimeData) },     // 推送：活动模板更新
        { 3304, typeof(ScShowLadderInfo) },             // 3303 SendShowLadderInfo 查看天梯信息
        { 3308, typeof(ScViewTankInfo) },               // 3307 CsViewTankInfo 查看玩家坦克
        { 3601, typeof(ScSevenLoginAwardInfo) },        // 推送：七日登录进度
        { 3604, typeof(ScGetSevenLoginAward) },         // 3603 GetSevenLoginAward 领取七日登录奖励
        { 4100, typeof(ScChipLibraryInfo) },            // 推送：芯片库
        { 4123, typeof(ScChipLibraryExpand) },          // 4122 ChipLibraryExpand 芯片库扩容
        { 4200, typeof(ScChipBuyInfo) },                // 推送：抽芯片的状态
        { 4202, typeof(ScGetAwardResultOnBuyChipCore) },// 4201 GetAwardResultOnBuyChipCore 抽芯片
        // ---- 登记行结束 ----
    };

    #endregion

    #region field attribute

    private readonly ConcurrentQueue<NetMessageCommand> _s2cMessageQueue = new ConcurrentQueue<NetMessageCommand>();
    private readonly ConcurrentQueue<Action> _connectCallbackQueue = new ConcurrentQueue<Action>();

    /// <summary>
    /// 收到的服务器消息，等待主循环处理
    /// </summary>
    public ConcurrentQueue<NetMessageCommand> S2CMessageQueue
    {
        get { return _s2cMessageQueue; }
    }

    /// <summary>
    /// 连接完成的回调，等待主循环执行
    /// </summary>
    public ConcurrentQueue<Action> ConnectCallbackQueue
    {
        get { return _connectCallbackQueue; }
    }

    #endregion

    #region method

    /// <summary>
    /// 按协议号创建应答命令，未注册的返回 null
    /// </summary>
    public NetMessageCommand CreateCommand(ushort messageID)
    {
        Type commandType;
        if (!_commandTable.TryGetValue(messageID, out commandType))
        {
            return null;
        }
        return (NetMessageCommand)Activator.CreateInstance(commandType);
    }

    #endregion
}
