/*
 * Runs the friend window: three tabs whose grids are rebuilt from the friend, request and blocked
 * lists in PlayerInfo.PlayerFriendInfo, plus a search sub-window for sending friend requests. Init
 * must run first, because it looks up every control the other methods use. OnNavigatedTo ticks the
 * friends tab, rebuilds that grid and registers the rebuild methods as PlayerFriendInfo callbacks,
 * so later notifications rebuild the matching grid. closeWindow clears those callbacks and goes
 * back. Each rebuild replaces a grid's rows with one FriendListItem per model, and a search result
 * stores the first match's UID for the add button.
 */
using GameRes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Linq;
using Net.Client;
using Net.Model;

public class FriendWindowController : LobbyMenuBase
{
    public enum FriendListState
    {
        None=0,
        FriendsList,
        ApplyList,
        ShieldList
    }
    /// <summary>
    /// Tracks which grid was last rebuilt. The tab handlers compare against it so that a tab
    /// already shown is not rebuilt.
    /// </summary>
    public FriendListState CurrentList = FriendListState.FriendsList;
    #region 界面控件
    private UIToggle _btnFriendsList;
    private UIToggle _btnApplyList;
    private UIToggle _btnShieldFriend;
    #endregion

    public void Init()
    {
        _btnFriendsList = transform.Find("TabWindow/Tab/FriendList").GetComponent<UIToggle>();
        _btnApplyList = transform.Find("TabWindow/Tab/FriendRequest").GetComponent<UIToggle>();
        _btnShieldFriend = transform.Find("TabWindow/Tab/Ban").GetComponent<UIToggle>();
        _spriteNewApply = transform.Find("TabWindow/Tab/FriendRequest/SpriteNew").GetComponent<UISprite>();


        _scrollFriendsList = transform.Find("TabWindow/TabContent/FriendList/ScrollView").GetComponent<UIScrollView>();
        _gridFriendsList = transform.Find("TabWindow/TabContent/FriendList/ScrollView/Grid").GetComponent<UIGrid>();
        // Only the friends grid uses a custom sort; the request and blocked grids keep whatever
        // sorting their UIGrid is set to.
        _gridFriendsList.sorting =UIGrid.Sorting.Custom;
        _gridFriendsList.onCustomSort =onCustomSortGridFriends;


        _scrollApplyFriendsList = transform.Find("TabWindow/TabContent/FriendRequest/ScrollView").GetComponent<UIScrollView>();
        _gridApplyFriendsList = transform.Find("TabWindow/TabContent/FriendRequest/ScrollView/Grid").GetComponent<UIGrid>();

        _scrollShieldFriendList = transform.Find("TabWindow/TabContent/Ban/ScrollView").GetComponent<UIScrollView>();
        _gridShieldFriendList = transform.Find("TabWindow/TabContent/Ban/ScrollView/Grid").GetComponent<UIGrid>();


        _btnSearchFriend = transform.Find("AddFriendBTN").GetComponent<UIButton>();
        _searchWindow = transform.Find("AddFriend");
        // The search window and its add button start hidden. BtnSearchFriend_Click shows the
        // window, and a search hit shows the button.
        _searchWindow.gameObject.SetActive(false);
        _btnCloseSearchWindow = transform.Find("AddFriend/background/Close").GetComponent<UIButton>();
        _btnSearch = transform.Find("AddFriend/background/SearchBTN").GetComponent<UIButton>();
        _btnAddFriend = transform.Find("AddFriend/background/AddBTN").GetComponent<UIButton>();
        _btnAddFriend.gameObject.SetActive(false);
        _ipSearch = transform.Find("AddFriend/background/Search").GetComponent<UIInput>();
        _resultFalse = transform.Find("AddFriend/background/TipsFalse");
        _resultTrue = transform.Find("AddFriend/background/TipsTure");
        _lblResultName = transform.Find("AddFriend/background/TipsTure/LabelName").GetComponent<UILabel>();
        _lblResultLevel = transform.Find("AddFriend/background/TipsTure/LabelLevel").GetComponent<UILabel>();

        _btnCloseWindow = transform.Find("Close").GetComponent<UIButton>();



        // 添加点击声音
        _btnFriendsList.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnApplyList.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnShieldFriend.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnSearchFriend.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnCloseSearchWindow.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnSearch.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnAddFriend.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnCloseWindow.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        UIEventListener.Get(_btnSearchFriend.gameObject).onClick= BtnSearchFriend_Click;
        UIEventListener.Get(_btnCloseSearchWindow.gameObject).onClick = BtnCloseSearchWindow_Click;
        UIEventListener.Get(_btnSearch.gameObject).onClick = BtnSearch_Click;
        UIEventListener.Get(_btnAddFriend.gameObject).onClick = BtnAddFriend_Click;
        UIEventListener.Get(_btnCloseWindow.gameObject).onClick = closeWindow;

        //设为同一组
        _btnFriendsList.gameObject.AddComponent<UIEventFilterGroup>().Group = 1;
        _btnApplyList.gameObject.AddComponent<UIEventFilterGroup>().Group = 1;
        _btnShieldFriend.gameObject.AddComponent<UIEventFilterGroup>().Group = 1;

        // A tab click rebuilds only when its toggle ends up on and its list is not the current
        // one.
        UIEventListener.Get(_btnFriendsList.gameObject).onClick = showFriendsList;
        UIEventListener.Get(_btnApplyList.gameObject).onClick = showApplyFriendsList;
        UIEventListener.Get(_btnShieldFriend.gameObject).onClick = showShieldList;
        // The new-request marker starts hidden until showOrHideApplyNewMessage runs on navigation.
        _spriteNewApply.gameObject.SetActive(false);


    }

  

    /// <summary>
    /// 好友列表排序 做逻辑上的排序
    /// </summary>
    private int onCustomSortGridFriends (Transform transLeft, Transform transRight)
    {
      
        // Puts online friends (OnLine or Battle) before the rest and orders each group by
        // PlayerName with string.CompareTo. Example: left offline and right Battle gives 1, so the
        // left row goes after the right. Left "Bob" and right "Amy", both online, compare by name
        // and Amy comes first. OnlineState.None counts as offline. If either transform is missing,
        // 0 is returned and the pair counts as equal.
        var result =0;   
        if (transLeft&&transRight)
        {
            var leftItem = transLeft.GetComponent<FriendListItem>();
            var rightItem = transRight.GetComponent<FriendListItem>();
            var leftState = (OnlineState) leftItem.Player.PlayerOnlineState;
            var rightState = (OnlineState)rightItem.Player.PlayerOnlineState;

            var leftOnline = leftState == OnlineState.Battle || leftState == OnlineState.OnLine;

            var rightOnline = rightState == OnlineState.Battle || rightState == OnlineState.OnLine;

            if (leftOnline==rightOnline)//都是在线 或者都不在线 按名字排
            {
               result = leftItem.Player.PlayerName.CompareTo(rightItem.Player.PlayerName);
                
            }

            else
            {
                // The two sides differ in online status here, so checking the right side alone
                // decides: right online gives 1 (left after), otherwise -1 (left first).
                if (rightState == OnlineState.Battle || rightState == OnlineState.OnLine)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
                
            }
        }
        
      
        
        return result;
    }
    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
        // The friends tab is ticked on every entry, and CurrentList follows it, so the friends list
        // is the one filled below.
        _btnFriendsList.value =true;
        CurrentList = FriendListState.FriendsList;

        switch (CurrentList)
        {
            case FriendListState.FriendsList:
                updateFriendsList();
                break;
            case FriendListState.ApplyList:
                updateApplyList();
                break;
            case FriendListState.ShieldList:
                updateShieldList();
                break;
        }
       

        // Each callback points a PlayerFriendInfo notification at the rebuild of the grid it
        // affects. They stay registered until closeWindow sets them back to null.
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.DeleteFriendCallBack = updateFriendsList;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.DealApplyCallBack = updateApplyList;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.CancelSheildCallBack = updateShieldList;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.NewApplyByFriendListOrSheildListCallBack = showOrHideApplyNewMessage;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.NewApplyByApplyListCallBack = updateApplyList;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.SearchPlayerCallBack = OnReviceSearchResult;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.AddFriendCallBack = OnReviceAddFriendResult;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.AddFriendByWindowCallBack = updateFriendsList;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendChangeStateByApplyListCallBack = updateApplyList;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendChangeStateBySheildListCallBack = updateShieldList;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendChangeStateByFriendListCallBack = updateFriendsList;


        showOrHideApplyNewMessage();

    }

  

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);
        // Leaving the window hides the search sub-window and closes the shared popup menu that
        // rows may have opened. The PlayerFriendInfo callbacks are left as they are.
        _searchWindow.gameObject.SetActive(false);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.CloseWindow(true);

    }

    private void closeWindow(GameObject go)
    {
        #region 监听协议回调
        // Undoes every registration made in OnNavigatedTo, so notifications after closing no
        // longer rebuild this window's grids. GoBack runs only after all of them are cleared.
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.DeleteFriendCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.DealApplyCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.CancelSheildCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.NewApplyByFriendListOrSheildListCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.NewApplyByApplyListCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.SearchPlayerCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.AddFriendCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.AddFriendByWindowCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendChangeStateByApplyListCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendChangeStateBySheildListCallBack = null;

        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendChangeStateByFriendListCallBack = null; 
        #endregion
        GameSystem.Instance.UIController.LobbyController.MainMenuController.GoBack();
    }
  
  
    #region 搜索好友窗口

    #region 搜索好友窗口界面控件
    private UIButton _btnSearchFriend;
    private Transform _searchWindow;
    private UIButton _btnCloseSearchWindow;
    private UIButton _btnSearch;
    private UIButton _btnAddFriend;
    private UIInput _ipSearch;
    private Transform _resultFalse;
    private Transform _resultTrue;
    private UILabel _lblResultName;
    private UILabel _lblResultLevel;

    #endregion

    #region 搜索好友窗口按钮
    private UIButton _btnCloseWindow;
    #endregion

    /// <summary>
    /// UID of the last search hit; -1 means there is none to add.
    /// </summary>
    private long _currentSearchUID = -1;

    private void BtnAddFriend_Click(GameObject go)
    {

        // A request is sent only for a stored hit, and the window closes only then. The UID is
        // reset either way, so each hit can be added once until a new result arrives.
        if (_currentSearchUID>-1)
        {
            GameSystem.Instance.NetworkProxy.SendAddFriend(_currentSearchUID);
            _searchWindow.gameObject.SetActive(false);
        }
        _currentSearchUID = -1;
    }

    private void BtnSearch_Click(GameObject go)
    {
        // Hides the previous hit and the add button before the new query goes out. An empty query
        // sends nothing and leaves both hidden.
        _btnAddFriend.gameObject.SetActive(false);
        _resultTrue.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(_ipSearch.value))
        {
            GameSystem.Instance.NetworkProxy.SreachFriend(_ipSearch.value);
        }
    }

    private void BtnCloseSearchWindow_Click(GameObject go)
    {
        _searchWindow.gameObject.SetActive(false);
    }

    private void BtnSearchFriend_Click(GameObject go)
    {
        // Opening the search window resets it: both result panels hidden, input cleared, add
        // button hidden.
        _resultFalse.gameObject.SetActive(false);
        _resultTrue.gameObject.SetActive(false);
        _ipSearch.value = string.Empty;
        _searchWindow.gameObject.SetActive(true);
        _btnAddFriend.gameObject.SetActive(false);
    }

    #endregion

    #region 好友列表滚动窗口
    private UIScrollView _scrollFriendsList;
    private UIGrid _gridFriendsList;
    private void updateFriendsList()
    {
        // Also refreshes the new-request marker on every rebuild, including rebuilds run as the
        // delete, add and state-change callbacks.
        showOrHideApplyNewMessage();
        // Rows are rebuilt from scratch each time, so the grid mirrors FriendsList exactly.
        _gridFriendsList.ClearChilddren();
        var friendsList = GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendsList;
        if (friendsList.Count > 0)
        {
            var itemPrefab = this.transform.GetGameParam("FriendListItem");

            foreach (var friend in friendsList)
            {
                GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
                // Each row is parented to the grid and its local position and scale are reset.
                // Player and ItemState are then set before InitData, which reads both.
                go.transform.parent = _gridFriendsList.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.rotation = Quaternion.identity;
                var friendItem = go.AddComponent<FriendListItem>();
                friendItem.Player = friend;
                friendItem.ItemState = FriendListItem.ItemStateType.FriendList;
                friendItem.InitData();
            }

        }
        // Ends the loading indicator even when the list is empty. BeginReposition then lays the
        // rows out through onCustomSortGridFriends.
        WaitLoadingTask.EndLoading();
        _gridFriendsList.BeginReposition();
        _scrollFriendsList.BeginResetUIScrollViewPosition();
    }

    #endregion

    #region 屏蔽列表滚动窗口

    private UIScrollView _scrollShieldFriendList;
    private UIGrid _gridShieldFriendList;

    private void updateShieldList()
    {
        // Same rebuild as updateFriendsList, but for FriendShieldList, with rows in ShieldList
        // state. Unlike the other two rebuilds, it does not refresh the new-request marker.
        _gridShieldFriendList.ClearChilddren();
        var shieldFriendsList = GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendShieldList;
        if (shieldFriendsList.Count > 0)
        {
            var itemPrefab = this.transform.GetGameParam("FriendListItem");

            foreach (var friend in shieldFriendsList)
            {
                GameObject go = (GameObject) GameObject.Instantiate(itemPrefab);
                go.transform.parent = _gridShieldFriendList.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.rotation = Quaternion.identity;
               var  shieldFriendItem= go.AddComponent<FriendListItem>();
                shieldFriendItem.Player = friend;
                shieldFriendItem.ItemState = FriendListItem.ItemStateType.ShieldList;
                shieldFriendItem.InitData();
            }


        }
        WaitLoadingTask.EndLoading();
        _gridShieldFriendList.BeginReposition();
        _scrollShieldFriendList.BeginResetUIScrollViewPosition();
    }

    #endregion

    #region 申请列表滚动窗口
    private UIScrollView _scrollApplyFriendsList;
    private UIGrid _gridApplyFriendsList;

    private UISprite _spriteNewApply;

    private void updateApplyList()
    {
        showOrHideApplyNewMessage();

        _gridApplyFriendsList.ClearChilddren();
        var applyFriendsList = GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendApplyList;
        if (applyFriendsList.Count > 0)
        {
            
            // Request rows use their own prefab, which must carry the accept and refuse buttons
            // that FriendListItem looks for.
            var itemPrefab = this.transform.GetGameParam("FriendRequestListItem");

            foreach (var friend in applyFriendsList)
            {
                GameObject go = (GameObject) GameObject.Instantiate(itemPrefab);
                go.transform.parent = _gridApplyFriendsList.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.rotation = Quaternion.identity;
                var applyFriendItem = go.AddComponent<FriendListItem>();
                applyFriendItem.Player = friend;
               applyFriendItem.ItemState =FriendListItem.ItemStateType.ApplyList;
                applyFriendItem.InitData();
            }

        }
        else
        {
            // With no pending requests, the PlayerInfo new-friends message count is reset to 0.
            GameSystem.Instance.PlayerInfo.NewFriendsMessage = 0;
        }

        WaitLoadingTask.EndLoading();

        _gridApplyFriendsList.BeginReposition();
        _scrollApplyFriendsList.BeginResetUIScrollViewPosition();
    }

    #endregion

    #region 窗口切换时
    /// <summary>
    /// 显示好友列表
    /// </summary>
    /// <param name="go"></param>
    private void showFriendsList(GameObject go)
    {
     
        //如果当前处于好友界面，那么就不刷新好友界面
        if (_btnFriendsList.value&&CurrentList != FriendListState.FriendsList)
        {
            // Right after OnNavigatedTo, CurrentList is already FriendsList, so clicking the
            // friends tab then does not rebuild it.
            CurrentList = FriendListState.FriendsList;
            updateFriendsList();
        }
   
    }

    private void showShieldList(GameObject go)
    {
        // Rebuilds only when the blocked tab's toggle is on and another list was shown.
        if (_btnShieldFriend.value&&CurrentList != FriendListState.ShieldList)
        {
            CurrentList = FriendListState.ShieldList;
            updateShieldList();
        }
    }

    private void showApplyFriendsList(GameObject go)
    {
        if (_btnApplyList.value&&CurrentList != FriendListState.ApplyList)
        {
            CurrentList = FriendListState.ApplyList;
            updateApplyList();
        }
    }
    #endregion

    #region 回调

    public void OnReviceSearchResult(List<PlayerModel> playerList)
    {
        // Only the first player in the result is shown and stored. An empty list shows the
        // not-found panel and hides the add button.
        if (playerList.Count <= 0)
        {
            _resultFalse.gameObject.SetActive(true);
            _resultTrue.gameObject.SetActive(false);
            _btnAddFriend.gameObject.SetActive(false);
        }
        else
        {
            _currentSearchUID = playerList[0].UID;
            _lblResultName.text = playerList[0].PlayerName;
            _lblResultLevel.text = "LV." + playerList[0].PlayerLevel;

            _resultFalse.gameObject.SetActive(false);
            _resultTrue.gameObject.SetActive(true);
            _btnAddFriend.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 获取好友申请回调
    /// </summary>
    /// <param name="isSuccess"></param>
    public void OnReviceAddFriendResult(bool isSuccess)
    {
        // Success shows the Message11 dialog; failure is only logged, with no dialog.
        if (isSuccess)
        {
            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(
                                                                                                         "Message11".Translate(),
                                                                                                         DialogButtons.OK,
                                                                                                         null,
                                                                                                         true);
        }
        else
            Logger.Log("好友申请发送失败");

    }


    /// <summary>
    /// 右上角界面上的新留言状态
    /// 选中好友列表界面/屏蔽好友列表界面：
    /// 如果有好友申请未处理，那么就显示出来，如果没有就不显示
    /// </summary>
    private void showOrHideApplyNewMessage()
    {

        // The marker is visible exactly when FriendApplyList has entries, whichever tab is
        // currently shown.
        _spriteNewApply.gameObject.SetActive(GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendApplyList.Count>0);


    }

    #endregion

}
