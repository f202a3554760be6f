/// <summary>
/// 当前玩家的数据，各个子模型在第一次访问时创建
/// </summary>
public class PlayerInfo
{
    #region field attribute

    /// <summary>
    /// Backing fields for the sub models. Each stays null until its property is first read, then
    /// holds the one instance that every later read returns.
    /// </summary>
    private PlayerBaseInfo _playerBaseInfo;
    private PlayerActivityInfo _playerActivityInfo;
    private PlayerTaskInfo _playerTaskInfo;
    private PlayerBattleDataInfo _playerBattleDataInfo;
    private PlayerBuyChipCoreInfo _playerBuyChipCoreInfo;
    private PlayerSevenLogionAwardInfo _playerSevenLogionAwardInfo;
    private PlayerTankPartInfo _playerTankPartInfo;
    private PlayerModeInfo _playerModeInfo;
    private PlayerTeamBaseInfo _playerTeamBaseInfo;
    private PlayerFriendInfo _playerFriendInfo;
    private PlayerPropInfo _playerPropInfo;
    private PlayerChipInfo _playerChipInfo;
    private PlayerLegionInfoModel _playerLegionInfoModel;
    private PlayerGuardGloryInfo _playerGuardGloryInfo;
    private TechDataInfo _techDataInfo;

    #endregion

    #region sub models

    public PlayerBaseInfo PlayerBaseInfo
    {
        // The ?? with an assignment creates the sub model on the first read and keeps it. Every
        // caller of this PlayerInfo therefore shares one object per sub model, and the same
        // pattern repeats for each property below.
        get { return _playerBaseInfo ?? (_playerBaseInfo = new PlayerBaseInfo()); }
    }

    public PlayerActivityInfo PlayerActivityInfo
    {
        get { return _playerActivityInfo ?? (_playerActivityInfo = new PlayerActivityInfo()); }
    }

    public PlayerTaskInfo PlayerTaskInfo
    {
        get { return _playerTaskInfo ?? (_playerTaskInfo = new PlayerTaskInfo()); }
    }

    public PlayerBattleDataInfo PlayerBattleDataInfo
    {
        get { return _playerBattleDataInfo ?? (_playerBattleDataInfo = new PlayerBattleDataInfo()); }
    }

    public PlayerBuyChipCoreInfo PlayerBuyChipCoreInfo
    {
        get { return _playerBuyChipCoreInfo ?? (_playerBuyChipCoreInfo = new PlayerBuyChipCoreInfo()); }
    }

    public PlayerSevenLogionAwardInfo PlayerSevenLogionAwardInfo
    {
        get { return _playerSevenLogionAwardInfo ?? (_playerSevenLogionAwardInfo = new PlayerSevenLogionAwardInfo()); }
    }

    public PlayerTankPartInfo PlayerTankPartInfo
    {
        get { return _playerTankPartInfo ?? (_playerTankPartInfo = new PlayerTankPartInfo()); }
    }

    public PlayerModeInfo PlayerModeInfo
    {
        get { return _playerModeInfo ?? (_playerModeInfo = new PlayerModeInfo()); }
    }

    public PlayerTeamBaseInfo PlayerTeamBaseInfo
    {
        get { return _playerTeamBaseInfo ?? (_playerTeamBaseInfo = new PlayerTeamBaseInfo()); }
    }

    public PlayerFriendInfo PlayerFriendInfo
    {
        get { return _playerFriendInfo ?? (_playerFriendInfo = new PlayerFriendInfo()); }
    }

    public PlayerPropInfo PlayerPropInfo
    {
        get { return _playerPropInfo ?? (_playerPropInfo = new PlayerPropInfo()); }
    }

    /// <summary>
    /// 芯片数据（调用处的名字是小写的 c）
    /// </summary>
    public PlayerChipInfo PlayerchipInfo
    {
        get { return _playerChipInfo ?? (_playerChipInfo = new PlayerChipInfo()); }
    }

    public PlayerLegionInfoModel PlayerLegionInfoModel
    {
        get { return _playerLegionInfoModel ?? (_playerLegionInfoModel = new PlayerLegionInfoModel()); }
    }

    public PlayerGuardGloryInfo PlayerGuardGloryInfo
    {
        get { return _playerGuardGloryInfo ?? (_playerGuardGloryInfo = new PlayerGuardGloryInfo()); }
    }

    public TechDataInfo TechDataInfo
    {
        get { return _techDataInfo ?? (_techDataInfo = new TechDataInfo()); }
    }

    #endregion

    #region members used by the areas (each area inserts its own below)

    #region lobby: module switches, friend requests, equipped tank

    /// <summary>
    /// This list is created with the object, so ModuleStateList never returns null. Only a getter
    /// is exposed, so callers change the list in place rather than replace it.
    /// </summary>
    private System.Collections.Generic.List<ModuleInfo> _moduleStateList = new System.Collections.Generic.List<ModuleInfo>();
    private int _newFriendsMessage;
    /// <summary>
    /// Id of the equipped tank template. It is 0 until set, and GetCurrentEquipmentTankTemplate
    /// looks the template up by this value.
    /// </summary>
    private int _currentEqquipmentTankId;

    /// <summary>
    /// 服务器下发的功能模块开关
    /// </summary>
    public System.Collections.Generic.List<ModuleInfo> ModuleStateList
    {
        get { return _moduleStateList; }
    }

    /// <summary>
    /// 未处理的好友申请数
    /// </summary>
    public int NewFriendsMessage
    {
        get { return _newFriendsMessage; }
        set { _newFriendsMessage = value; }
    }

    /// <summary>
    /// 当前装备的坦克（t_player_tank_templete 的 id）
    /// </summary>
    public int CurrentEqquipmentTankId
    {
        get { return _currentEqquipmentTankId; }
        set { _currentEqquipmentTankId = value; }
    }

    #endregion

    #region battle: revives, equipped tank

    private int _freeResurrectionNum;

    /// <summary>
    /// 免费复活次数
    /// </summary>
    public int FreeResurrectionNum
    {
        get { return _freeResurrectionNum; }
        set { _freeResurrectionNum = value; }
    }

    /// <summary>
    /// 当前装备的坦克的模板
    /// </summary>
    public Net.Model.t_player_tank_templete GetCurrentEquipmentTankTemplate()
    {
        // Searches the base data list on every call and returns the first template whose id equals
        // CurrentEqquipmentTankId.
        return GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == CurrentEqquipmentTankId);
    }

    /// <summary>
    /// 当前装备的坦克的属性：移动速度取坦克模板的 p_movement
    /// </summary>
    public TankAttributeInfo GetCurTankAttributeInfo()
    {
        TankAttributeInfo tankAttributeInfo = new TankAttributeInfo();
        // Only MoveSpeed is set here, taken from the equipped tank's template, which is looked up
        // again on each call.
        tankAttributeInfo.MoveSpeed = GetCurrentEquipmentTankTemplate().p_movement;
        return tankAttributeInfo;
    }

    /// <summary>
    /// 一个坦克组的总级数（组里坦克的个数），即星级的格数
    /// </summary>
    public int GetTankTotalLevelWithTankGroup(int tankGroup)
    {
        // Counts the base templates whose tank_group equals the argument. For example, three base
        // templates with tank_group 5 make a call with 5 return 3.
        return GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.FindAll(p => p.tank_group == tankGroup).Length;
    }

    #endregion

    #region screens: tank parts, viewed tanks, diamonds

    /// <summary>
    /// Keyed by tank template id. OnReceiveTankChange replaces the whole part list for a tank, and
    /// GetTankPartlevels sums it.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<TankPartModel>> _tankPartList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<TankPartModel>>();
    /// <summary>
    /// OnReceiveViewTankInfo keeps one entry per UID here by removing any old one before adding.
    /// </summary>
    private System.Collections.Generic.List<TankInfo> _viewTankInfoList = new System.Collections.Generic.List<TankInfo>();
    /// <summary>
    /// Holds one view-time record per viewed player, reused on each view by OnReceiveViewTankInfo.
    /// </summary>
    private System.Collections.Generic.List<ViewTankInfo> _tankViewList = new System.Collections.Generic.List<ViewTankInfo>();
    private int _diamond;

    /// <summary>
    /// 各坦克的部件 { 坦克模板ID, 部件列表 }
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<TankPartModel>> TankPartList
    {
        get { return _tankPartList; }
    }

    /// <summary>
    /// 查看过的其他玩家的坦克信息
    /// </summary>
    public System.Collections.Generic.List<TankInfo> ViewTankInfoList
    {
        get { return _viewTankInfoList; }
    }

    /// <summary>
    /// 查看其他玩家坦克的时间
    /// </summary>
    public System.Collections.Generic.List<ViewTankInfo> TankViewList
    {
        get { return _tankViewList; }
    }

    /// <summary>
    /// 钻石
    /// </summary>
    public int Diamond
    {
        get { return _diamond; }
        set { _diamond = value; }
    }

    /// <summary>
    /// 坦克各部件等级之和，没有部件信息时为 0
    /// </summary>
    public int GetTankPartlevels(int tankTemplateId)
    {
        System.Collections.Generic.List<TankPartModel> partList;
        // A tank with no entry counts as 0 instead of failing, so callers may ask about tanks
        // whose parts were never received.
        if (!TankPartList.TryGetValue(tankTemplateId, out partList))
        {
            return 0;
        }

        int totalLevel = 0;
        // Adds each part's template level. For example, parts at levels 3, 2 and 5 give 10, and an
        // empty list also gives 0.
        foreach (TankPartModel part in partList)
        {
            totalLevel += part.PartTemplate.level;
        }
        return totalLevel;
    }

    /// <summary>
    /// 坦克当前星级各部件的最高等级之和
    /// </summary>
    public int GetCurTankPartMaxLevels(int tankTemplateId)
    {
        // Delegates to the tank part sub model, which is created on first use.
        return PlayerTankPartInfo.getTankPartsMaxlevel(tankTemplateId);
    }

    /// <summary>
    /// 查看坦克的应答：记入缓存和查看时间，打开查看坦克界面
    /// </summary>
    public void OnReceiveViewTankInfo(TankInfo tankInfo)
    {
        // Drops any cached info for this player first, so the new info replaces it instead of
        // adding a duplicate.
        ViewTankInfoList.RemoveAll(p => p.UID == tankInfo.UID);
        ViewTankInfoList.Add(tankInfo);

        // An existing record for this player is reused and only its time is updated. A new record
        // is created only on the first view.
        ViewTankInfo viewTankInfo = TankViewList.Find(p => p.ViewedUserID == tankInfo.UID);
        if (viewTankInfo == null)
        {
            viewTankInfo = new ViewTankInfo() { ViewedUserID = tankInfo.UID };
            TankViewList.Add(viewTankInfo);
        }
        // Stamped with the synced server time, not the device clock.
        viewTankInfo.LastViewTime = GameSystem.Instance.SyncTimeManager.ServerTimeNow;

        // The window receives the new tank info before NavigateTo is called.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TankInfoWindw.UpdateCurViewTankID(tankInfo);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TankInfoWindw.NavigateTo();
    }

    #endregion

    /// <summary>
    /// 战场加载进度：更新对战名单中此玩家的进度，到 100 时加载完成
    /// </summary>
    public void OnReceivePlayerLoadingComplate(long uid, byte loadingProgress)
    {
        // Progress for a player who is not in the matched list is logged as a warning and dropped.
        TeamMatchedUserItem matchedUser = PlayerTeamBaseInfo.TeamMatchedUserItemList.Find(p => p.UserID == uid);
        if (matchedUser == null)
        {
            Logger.LogWarning("加载进度的玩家不在对战名单中：" + uid);
            return;
        }
        matchedUser.LoadingProgress = loadingProgress;
        // Any value of 100 or more marks the player complete. Lower values only update the
        // progress, and nothing here sets the state back.
        if (loadingProgress >= 100)
        {
            matchedUser.LoadingState = PlayerLoadingState.Complate;
        }
    }

    /// <summary>
    /// 坦克部件改变：替换此坦克的部件列表，为升级中的部件计时，并刷新界面
    /// </summary>
    public void OnReceiveTankChange(ScTankChange tankChange)
    {
        // Only a result of exactly 1 counts as success. Any other value is logged, and the part
        // lists are left unchanged.
        if (tankChange.IsSuccess != 1)
        {
            Logger.Log("坦克信息更新失败，结果：" + tankChange.IsSuccess);
            return;
        }
        // Indexer assignment adds or replaces, so the received list becomes this tank's whole part
        // list.
        TankPartList[tankChange.TankID] = tankChange.partList;
        foreach (TankPartModel tankPart in tankChange.partList)
        {
            // Each received part is handed to the tank part model before the single UI refresh
            // below. The refresh therefore runs once, after all parts are handled.
            PlayerTankPartInfo.AddTimeTaskOnCurTankPartUpgrading(tankPart);
        }
        PlayerTankPartInfo.updateUIOnTankPartStateChanged();
    }

    /// <summary>
    /// 玩家是否允许推送本地通知（默认允许）
    /// </summary>
    public bool isAdmitPushLocalNotification = true;

    #region chat: messages per channel

    /// <summary>
    /// One message list per channel, created on first request by GetChatList.
    /// </summary>
    private System.Collections.Generic.Dictionary<ChatChannelType, System.Collections.Generic.List<ChatModel>> _chatList = new System.Collections.Generic.Dictionary<ChatChannelType, System.Collections.Generic.List<ChatModel>>();

    /// <summary>
    /// 收到聊天消息后（聊天界面刷新）
    /// </summary>
    public System.Action<ChatModel> ReceiveChatCallBack;

    /// <summary>
    /// 这个频道收到的聊天消息
    /// </summary>
    public System.Collections.Generic.List<ChatModel> GetChatList(ChatChannelType channel)
    {
        System.Collections.Generic.List<ChatModel> chatList;
        // A new channel gets an empty list that is stored before returning. Callers therefore
        // always get a non-null list, and anything they add to it stays kept.
        if (!_chatList.TryGetValue(channel, out chatList))
        {
            chatList = new System.Collections.Generic.List<ChatModel>();
            _chatList.Add(channel, chatList);
        }
        return chatList;
    }

    /// <summary>
    /// 聊天消息（1703）：记入它的频道
    /// </summary>
    public void OnReceiveChat(ChatModel chatModel)
    {
        // The message is stored before the callback runs, so a listener that reads GetChatList
        // already sees it.
        GetChatList(chatModel.Channel).Add(chatModel);
        ReceiveChatCallBack.Execute(chatModel);
    }

    #endregion

    #endregion
}
