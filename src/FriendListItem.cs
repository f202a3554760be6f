/*
 * Drives one row in the friend window's friend, request or blocked lists. The owner sets Player
 * and ItemState and then calls InitData, which fills the name, legion, tank and level labels. For
 * the current state it also fills the status label and builds a map from option key to handler.
 * Clicking the row's option control hands that map to the shared popup menu; for request rows,
 * clicking the row itself does the same. The handlers send requests for Player.UID through
 * NetworkProxy or open private chat, some after a confirm dialog, and several then close the popup
 * menu.
 */
using GameRes;
using Net.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendListItem : MonoBehaviour
{
    private enum FriendListOptionType
    {
        PersonInfo,
        Chat,
        Delete,
        Shield
    }
    private enum ApplyListOptionType
    {
        PersonInfo,
        Yes,
        No,
        Chat,
        Shield
    }

    private enum ShieldListOptionType
    {
        PersonInfo,
        CancelShield
    }

    /// <summary>
    /// Must be assigned before InitData, since every label and every handler reads it.
    /// </summary>
    public PlayerModel Player;

    private UILabel _playerName;

    private UILabel _legionName;
    private UILabel _currentTank;

    private UILabel _lblLevel;
    private Transform _transOptionList;

    /// <summary>
    /// Chooses which labels, handler map and buttons InitData sets up. Set it before InitData and
    /// leave it unchanged afterwards, because openPopupListWindow reads the map for the current
    /// value and only that one map is built.
    /// </summary>
    public ItemStateType ItemState = ItemStateType.FriendList;

    public  enum ItemStateType
    {
        FriendList,
        ApplyList,
        ShieldList,
    }

    private bool isSecondRun =false;

    private List<string> friendsList = new List<string>() { "PersonalInfo".Translate(), "Label_Chat".Translate(), "DeleteFriend".Translate(), "Label_PingBi".Translate() };//好友列表窗口的Populist的Item

    private List<string> applyList = new List<string>() { "PersonalInfo".Translate(), "Label_SiLiao".Translate(), "Label_PingBi".Translate() };//申请列表窗口的Popolist的Item

    private List<string> shieldList = new List<string>() { "PersonalInfo".Translate(), "CancelPingBi".Translate() };//屏蔽列表窗口的Popolist的Item

    /// <summary>
    /// Handler maps are keyed by untranslated word keys and built in InitData only for the matching
    /// ItemState; the other two stay null.
    /// </summary>
    private Dictionary<string, Action> DicfriendBack;

    private Dictionary<string, Action> DicApplyBack;

    private Dictionary<string, Action> DicShieldBack;

    /// <summary>
    /// Expects the children LabelName, LabelJuntuan and LableTankName. For friend and blocked rows
    /// it also needs LableStats, and request rows need btnJujue and btnTongyi. A missing child
    /// makes Find return null, and the chained GetComponent call then throws.
    /// </summary>
    public void InitData()
    {
        // 好友名字
        _playerName = this.transform.Find("LabelName").GetComponent<UILabel>();
        _playerName.text = Player.PlayerName;
        // 军团
        _legionName = this.transform.Find("LabelJuntuan").GetComponent<UILabel>();
        _legionName.text = Player.PlayerLegionName;
        // Finds the tank template whose id equals the player's current tank and shows its name
        // through the game word table.
        var tank= GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == Player.PlayerCurrentUseTank);
        _currentTank = this.transform.Find("LableTankName").GetComponent<UILabel>();
        _currentTank.text =GameSystem.Instance.ResourseManager.GetGameWordValue(tank.GetTankNameKey());

        // 等级
        _lblLevel = this.transform.Find("LableLevel").GetComponent<UILabel>();
        _lblLevel.text = Player.PlayerLevel.ToString();

        _transOptionList = this.transform.Find("Operation/Poplist");
        if (_transOptionList)
        {
            // Clicks open the shared popup menu instead of a per-row list. The NGUI UIPopupList on
            // the same object is destroyed so only the menu handler remains; Unity carries out the
            // destroy at the end of the frame.
            UIEventListener.Get(_transOptionList.gameObject).onClick=openPopupListWindow;
            var temp = _transOptionList.GetComponent<UIPopupList>();
            if (temp)
            {
                GameObject.Destroy(temp);
            }
            _transOptionList.gameObject.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        }


        switch (ItemState)
        {
            case ItemStateType.FriendList:
                var txtState = this.transform.Find("LableStats").GetComponent<UILabel>();
                var wordState = string.Empty;
                // Maps the numeric online state to text and colour. OnlineState.None, like any
                // unlisted value, leaves the text empty and the label's colour unchanged.
                switch ((OnlineState)Player.PlayerOnlineState)
                {
                    case OnlineState.None:
                        break;
                    case OnlineState.Offline:
                        wordState = "State_Offline".Translate();
                        txtState.color = Color.gray;
                        break;
                    case OnlineState.OnLine:
                        wordState = "State_OnLine".Translate();
                        txtState.color = Color.green;

                        break;
                    case OnlineState.Battle:
                        wordState = "State_Battle".Translate();
                        txtState.color = Color.red;

                        break;
                    default:
                        break;

                }
                
                txtState.text = wordState;

                // Friend rows offer four options: info, chat, delete and block.
                DicfriendBack = new Dictionary<string, Action>();
                DicfriendBack.Add("PersonalInfo", getPlayerInfo);
                DicfriendBack.Add("Label_Chat", setToChat);
                DicfriendBack.Add("DeleteFriend", friendDeleteBack);
                DicfriendBack.Add("Label_PingBi", friendShiendBack);

                break;
            case ItemStateType.ApplyList:
                
                DicApplyBack = new Dictionary<string, Action>();
                DicApplyBack.Add("PersonalInfo", getPlayerInfo);
                DicApplyBack.Add("Label_SiLiao", setToChat);
                DicApplyBack.Add("Label_PingBi", friendShiendBack);


                // Request rows get accept and refuse buttons wired straight to their handlers,
                // outside the popup menu, and the whole row is also made clickable to open the
                // menu.
                var btnRefuse = this.transform.FindChild("btnJujue").GetComponent<UIButton>();
                var btnAgree = this.transform.FindChild("btnTongyi").GetComponent<UIButton>();
                EventDelegate.Set(btnAgree.onClick, applyAgreeBack);
                EventDelegate.Set(btnRefuse.onClick, applyRefuseBack);

                UIEventListener.Get(this.gameObject).onClick = openPopupListWindow;
                break;
            case ItemStateType.ShieldList:
                // Blocked rows show no online state, so the status label is blanked.
                this.transform.FindChild("LableStats").GetComponent<UILabel>().text = string.Empty;
                DicShieldBack = new Dictionary<string, Action>();
                DicShieldBack.Add("PersonalInfo", getPlayerInfo);
                DicShieldBack.Add("CancelPingBi", shieldCancelBack);
                break;
            default:
                break;
        }
      
       
    }

    /// <summary>
    /// All three states pass the same PopupListCallType.Friend and differ only in the handler map;
    /// an ItemState outside the three does nothing.
    /// </summary>
    private void openPopupListWindow(GameObject go)
    {
        switch (ItemState)
        {
            case ItemStateType.FriendList:
                GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.ShowPopupList(PopupListCallType.Friend, DicfriendBack);
                break;
            case ItemStateType.ApplyList:
                GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.ShowPopupList(PopupListCallType.Friend, DicApplyBack);
                break;
            case ItemStateType.ShieldList:
                GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.ShowPopupList(PopupListCallType.Friend, DicShieldBack);
                break;
            default:
                break;
        }


    }
    #region 好友列表回调
    /// <summary>
    /// 发言
    /// </summary>
    private void setToChat()
    {
        // A state value of 100 shows the Message10 dialog and opens no chat. Every other value,
        // including offline, goes on to private chat.
        if (Player.PlayerOnlineState == 100)
        {
            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(
                                                                                                          "Message10".Translate(),
                                                                                                          DialogButtons.OK,
                                                                                                          null,
                                                                                                          true);
        }

        else
        {
            // Builds the private-chat target from Player. VipLevel is always 0 here, and
            // LegionName is set only when the player's legion name is non-empty.
            var chatActor = new ChatActor();
            chatActor.UID = Player.UID;
            chatActor.Name = Player.PlayerName;
            chatActor.VipLevel = 0;


            if (string.IsNullOrEmpty(Player.PlayerLegionName))
            {
                //player没有军团
                chatActor.HaveLegion = false;
            }

            else
            {
                //player有军团
                chatActor.HaveLegion = true;
                chatActor.LegionName = Player.PlayerLegionName;
            }

            // Target and channel are set on the chat window before NavigateTo, so they are in
            // place when the window is entered; the popup menu is closed last.
            GameSystem.Instance.UIController.LobbyController.
                         MainMenuController.ChatWindow.PrivateChatObject = chatActor;
            GameSystem.Instance.UIController.LobbyController.
                         MainMenuController.ChatWindow.CurrentChatChannel = ChatChannelType.Private;

            GameSystem.Instance.UIController.LobbyController.
             MainMenuController.ChatWindow.NavigateTo();

            GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.CloseWindow(true);
        }


    }

    /// <summary>
    /// 发送获取玩家信息请求
    /// </summary>
    private void getPlayerInfo()
    {
        GameSystem.Instance.NetworkProxy.SendShowPlayerInfo(Player.UID);
    }

    /// <summary>
    /// 发送删除好友请求
    /// </summary>
    private void friendDeleteBack()
    {
        // Asks for confirmation first. Only an OK result sends DeleteFriend and closes the popup
        // menu, so Cancel leaves the menu open.
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(
                                                                                                      "Message8".Translate(),
                                                                                                      DialogButtons.OKCancel,
                                                                                                      result =>
                                                                                                      {
                                                                                                          if (result
                                                                                                              == DialogResult.
                                                                                                                     OK)
                                                                                                          {

                                                                                                              GameSystem.Instance.NetworkProxy.DeleteFriend(Player.UID);

                                                                                                              GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.CloseWindow(true);
                                                                                                          }
                                                                                                      },
                                                                                                      true);
    }

    /// <summary>
    /// 发送屏蔽好友请求
    /// </summary>
    private void friendShiendBack()
    {
        // Same confirm flow as friendDeleteBack, sending ShieldFriend on OK. Both friend rows and
        // request rows map their block option here.
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(
                                                                                                      "Message9".Translate(),
                                                                                                      DialogButtons.OKCancel,
                                                                                                      result =>
                                                                                                      {
                                                                                                          if (result
                                                                                                              == DialogResult.
                                                                                                                     OK)
                                                                                                          {
                                                                                                              GameSystem.Instance.NetworkProxy.ShieldFriend(Player.UID);

                                                                                                              GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.CloseWindow(true);
                                                                                                          }
                                                                                                      },
                                                                                                      true);
     
    }
    #endregion

    #region 请求列表回调
    /// <summary>
    /// 处理好友申请 同意
    /// </summary>
    private void applyAgreeBack()
    {
        // Accept and refuse send the same DealApplyFriend call and differ only in the second
        // argument: 2 here, 3 in applyRefuseBack. Both close the popup menu even though row
        // buttons fire them.
        GameSystem.Instance.NetworkProxy.DealApplyFriend(Player.UID, 2);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.CloseWindow(true);

    }

    /// <summary>
    /// 处理好友申请 拒绝
    /// </summary>
    private void applyRefuseBack()
    {
        GameSystem.Instance.NetworkProxy.DealApplyFriend(Player.UID, 3);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.CloseWindow(true);
        
    }
    #endregion

    #region 屏蔽列表回调

    /// <summary>
    /// 解除屏蔽
    /// </summary>
    private void shieldCancelBack()
    {
        // Unblocks straight away with no confirm dialog, unlike delete and block.
        GameSystem.Instance.NetworkProxy.CancelShieldFriend(Player.UID);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.CloseWindow(true);
    }
    #endregion
}
