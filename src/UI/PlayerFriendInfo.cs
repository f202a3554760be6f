/*
 * Holds the player's friend, incoming apply and shield lists, and updates them from the responses
 * to the friend protocol messages. Each On handler either replaces a whole list with the one
 * received or edits the local lists after a successful operation. It then invokes the callbacks
 * that the friend window has assigned. The apply count is copied into PlayerInfo.NewFriendsMessage
 * whenever the apply list changes. Failed operations are only logged and leave the lists and
 * callbacks untouched.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家的好友数据：好友、申请、屏蔽三个列表，由好友协议的应答更新，更新后调用好友界面设置的回调
/// </summary>
public class PlayerFriendInfo
{
    #region field attribute

    /// <summary>
    /// The lists start empty and the getters return the live instances. A received list replaces
    /// the stored instance, so a reference taken earlier keeps the old contents.
    /// </summary>
    private List<PlayerModel> _friendsList = new List<PlayerModel>();
    private List<PlayerModel> _friendApplyList = new List<PlayerModel>();
    private List<PlayerModel> _friendShieldList = new List<PlayerModel>();

    public List<PlayerModel> FriendsList
    {
        get { return _friendsList; }
    }

    /// <summary>
    /// 向自己发出的好友申请
    /// </summary>
    public List<PlayerModel> FriendApplyList
    {
        get { return _friendApplyList; }
    }

    public List<PlayerModel> FriendShieldList
    {
        get { return _friendShieldList; }
    }

    #endregion

    #region 回调

    /// <summary>
    /// 删除好友后
    /// </summary>
    public Action DeleteFriendCallBack;

    /// <summary>
    /// 处理好友申请后
    /// </summary>
    public Action DealApplyCallBack;

    /// <summary>
    /// 解除屏蔽后
    /// </summary>
    public Action CancelSheildCallBack;

    /// <summary>
    /// 收到申请列表后（好友、屏蔽页只显示新申请提示）
    /// </summary>
    public Action NewApplyByFriendListOrSheildListCallBack;

    /// <summary>
    /// 收到申请列表后（申请页刷新列表）
    /// </summary>
    public Action NewApplyByApplyListCallBack;

    /// <summary>
    /// 搜索玩家的结果
    /// </summary>
    public Action<List<PlayerModel>> SearchPlayerCallBack;

    /// <summary>
    /// 发出好友申请的结果
    /// </summary>
    public Action<bool> AddFriendCallBack;

    /// <summary>
    /// 同意申请后好友列表多了好友
    /// </summary>
    public Action AddFriendByWindowCallBack;

    /// <summary>
    /// 申请列表变了（申请人被屏蔽）
    /// </summary>
    public Action FriendChangeStateByApplyListCallBack;

    /// <summary>
    /// 屏蔽列表变了（收到屏蔽列表、屏蔽了玩家）
    /// </summary>
    public Action FriendChangeStateBySheildListCallBack;

    /// <summary>
    /// 好友列表变了（收到好友列表、好友被屏蔽）
    /// </summary>
    public Action FriendChangeStateByFriendListCallBack;

    #endregion

    #region 协议应答

    /// <summary>
    /// 搜索玩家（200）的结果
    /// </summary>
    public void OnSearchPlayer(List<PlayerModel> playerList)
    {
        SearchPlayerCallBack.Execute(playerList);
    }

    /// <summary>
    /// 发出好友申请（202）的结果
    /// </summary>
    public void OnAddFriend(bool isSuccess)
    {
        AddFriendCallBack.Execute(isSuccess);
    }

    /// <summary>
    /// 申请列表（204）
    /// </summary>
    public void OnReceiveApplyList(List<PlayerModel> applyList)
    {
        // The received list becomes the stored one and its size becomes the new-message count.
        // Both callbacks run so each tab can refresh in its own way.
        _friendApplyList = applyList;
        GameSystem.Instance.PlayerInfo.NewFriendsMessage = applyList.Count;
        NewApplyByFriendListOrSheildListCallBack.Execute();
        NewApplyByApplyListCallBack.Execute();
    }

    /// <summary>
    /// 处理申请（206）的结果：申请人移出申请列表，同意（2）时加入好友列表
    /// </summary>
    public void OnDealApply(bool isSuccess, long uid, int dealResult)
    {
        if (!isSuccess)
        {
            Logger.Log("处理好友申请失败：" + uid);
            return;
        }
        // If the uid is no longer listed, applicant is null. The count and callback still update,
        // and the friend list is left unchanged.
        PlayerModel applicant = _friendApplyList.Find(p => p.UID == uid);
        _friendApplyList.Remove(applicant);
        GameSystem.Instance.PlayerInfo.NewFriendsMessage = _friendApplyList.Count;
        DealApplyCallBack.Execute();

        // Only a result of 2 with a found applicant moves the player. For example, uid 5 with
        // result 2 leaves the apply list and is appended to friends, while any other result only
        // removes it.
        if (dealResult == 2 && applicant != null)
        {
            _friendsList.Add(applicant);
            AddFriendByWindowCallBack.Execute();
        }
    }

    /// <summary>
    /// 好友列表（208）
    /// </summary>
    public void OnReceiveFriendsList(List<PlayerModel> friendsList)
    {
        _friendsList = friendsList;
        FriendChangeStateByFriendListCallBack.Execute();
    }

    /// <summary>
    /// 删除好友（210）的结果
    /// </summary>
    public void OnDeleteFriend(bool isSuccess, long uid)
    {
        if (!isSuccess)
        {
            Logger.Log("删除好友失败：" + uid);
            return;
        }
        // Every entry with this uid is removed. An absent uid changes nothing, but the callback
        // still runs.
        _friendsList.RemoveAll(p => p.UID == uid);
        DeleteFriendCallBack.Execute();
    }

    /// <summary>
    /// 屏蔽玩家（212）的结果：玩家移出好友和申请列表，加入屏蔽列表
    /// </summary>
    public void OnShieldFriend(bool isSuccess, PlayerModel shieldPlayer)
    {
        if (!isSuccess)
        {
            Logger.Log("屏蔽玩家失败");
            return;
        }
        // The friend and apply callbacks run only if that list actually lost the player. The
        // shield callback always runs.
        if (_friendsList.RemoveAll(p => p.UID == shieldPlayer.UID) > 0)
        {
            FriendChangeStateByFriendListCallBack.Execute();
        }
        if (_friendApplyList.RemoveAll(p => p.UID == shieldPlayer.UID) > 0)
        {
            GameSystem.Instance.PlayerInfo.NewFriendsMessage = _friendApplyList.Count;
            FriendChangeStateByApplyListCallBack.Execute();
        }
        // Removing before adding leaves exactly one shield entry for this uid, holding the newest
        // player data.
        _friendShieldList.RemoveAll(p => p.UID == shieldPlayer.UID);
        _friendShieldList.Add(shieldPlayer);
        FriendChangeStateBySheildListCallBack.Execute();
    }

    /// <summary>
    /// 屏蔽列表（214）
    /// </summary>
    public void OnReceiveShieldList(List<PlayerModel> shieldList)
    {
        // Replaces the list outright, so a shield added locally but absent from the received list
        // is dropped.
        _friendShieldList = shieldList;
        FriendChangeStateBySheildListCallBack.Execute();
    }

    /// <summary>
    /// 解除屏蔽（216）的结果
    /// </summary>
    public void OnCancelShield(bool isSuccess, long uid)
    {
        if (!isSuccess)
        {
            Logger.Log("解除屏蔽失败：" + uid);
            return;
        }
        _friendShieldList.RemoveAll(p => p.UID == uid);
        CancelSheildCallBack.Execute();
    }

    #endregion
}
