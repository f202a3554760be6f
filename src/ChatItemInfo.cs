/*
 * Drives one row of a chat list. InitData reads the ChatModel, which must be set first, and fills
 * the channel tag, VIP badge, legion and name labels, content text and an optional action button,
 * then defers the table layout to the end of the frame. Clicking the popup rebuilds a map from
 * keys to handlers (fillDic) from the team, friend and legion state at click time and passes it to
 * the shared popup menu controller. The action button sends recruitment posts to JoinTeam and
 * tank-showcase links to SeeTalkTankInfo; the latter reuses cached tank data for up to 15 minutes
 * before asking the server again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class ChatItemInfo : MonoBehaviour
{
    private UIPopupList _pop;
    private UILabel _lblContent;
    private UITable _layoutTable;
    private UILabel _chatType;
    private UISprite _playerVip;
    private UILabel _legionName;
    private UILabel _playerName;
    private UILabel _labelPrivate;
    private UILabel _labelShowTankInfo;
    private UIButton _btnJoinTeam;

    /// <summary>
    /// Popup items in display order. playerOption casts the selected item's index straight to
    /// ChatOptionType, so reordering this list changes which option each item triggers.
    /// </summary>
    private List<string> chatList = new List<string> { Extensions.Translate("PersonalInfo"), Extensions.Translate("InviteToTeam"), Extensions.Translate("Label_SiLiao"), Extensions.Translate("Label_PingBi")};

    //聊天数据
    public ChatModel Model { get; set; }
    //频道Type
    public ChatChannelType Channel { get; set; }

    /// <summary>
    /// Rebuilt from scratch by every fillDic call, so it reflects state at the latest call. Most
    /// keys are untranslated keys, but the legion-invite key is already translated text.
    /// </summary>
    private Dictionary<string, System.Action> DicChatTaskCallBack;
    // Use this for initialization
	void Start ()
    {
        // Hooks the popup once: it shows the first item, a click opens the shared menu through
        // showPopupList, and a change of selection runs playerOption. EventDelegate.Set replaces
        // any earlier onChange handlers instead of adding to them.
        _pop = transform.Find("PopupOption").GetComponent<UIPopupList>();
        _pop.GetComponent<UIPopupList>().items = chatList;
        _pop.GetComponent<UIPopupList>().value = chatList[0];
        UIEventListener.Get(_pop.gameObject).onClick = showPopupList;
        EventDelegate.Set(_pop.GetComponent<UIPopupList>().onChange, playerOption);
	}

    //初始化聊天数据
    public void InitData()
    {
        gameObject.SetActive(true);
        _pop = transform.Find("PopupOption").GetComponent<UIPopupList>();
        Destroy(_pop);
        _pop.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _lblContent = transform.Find("Layout/LableContent").GetComponent<UILabel>();
        _layoutTable = transform.Find("Layout/InTable").GetComponent<UITable>();
        _chatType = _layoutTable.transform.Find("SpriteType").GetComponent<UILabel>();
        _labelPrivate = _layoutTable.transform.Find("LabelPrivate").GetComponent<UILabel>();
        _labelPrivate.gameObject.SetActive(false);
        _playerVip = _layoutTable.transform.Find("SpriteVip").GetComponent<UISprite>();
        _playerName = _layoutTable.transform.Find("LabelName").GetComponent<UILabel>();
        _legionName = _layoutTable.transform.Find("LabelLegio").GetComponent<UILabel>();
        _btnJoinTeam = transform.Find("Layout/BtnJoinTeam").GetComponent<UIButton>();
        // Set replaces the previous handler, so calling InitData again on a reused row does not
        // stack handlers. The two checks are separate ifs, so a recruitment message that also
        // carries a tank link runs both actions.
        EventDelegate.Set(_btnJoinTeam.onClick, delegate()
            {
                if (Model.Channel == ChatChannelType.Recruitment)
                {
                    JoinTeam();
                }
                if (Model.Sender.hyperLinkType == ChatHyperlinkType.TankShowInfo)
                {
                    SeeTalkTankInfo();
                }
            });
        // Hidden by default. Only the Recruitment channel or a TankShowInfo link turns it back on.
        // The hyperlink switch runs after the channel switch, so its label wins when both apply.
        _btnJoinTeam.gameObject.SetActive(false);
        // Channel tag: None hides it, and every other listed channel sets translated text and an
        // RGB colour in the 0–1 range. A value not listed here leaves the label as it was, which
        // matters when a row is reused.
        switch (Model.Channel)
        {
            case ChatChannelType.None:
                _chatType.gameObject.SetActive(false);
                break;
            case ChatChannelType.World:
                _chatType.text = string.Format("[][][{0}[][]] ", Extensions.Translate("Label_World"));
                _chatType.color = new Color(0.4f,1f,0f);
                _chatType.gameObject.SetActive(true);
                break;
            case ChatChannelType.Legion:
                _chatType.text = string.Format("[][][{0}[][]] ", Extensions.Translate("Label_Legion"));
                _chatType.color = new Color(0.17254902f, 0.45490196f, 0.972549f);
                _chatType.gameObject.SetActive(true);
                break;
            case ChatChannelType.Team:
                _chatType.text = string.Format("[][][{0}[][]] ", Extensions.Translate("Label_ZuDui"));
                _chatType.color = new Color(0.85490197f, 0.6117647f, 0.29803923f);
                _chatType.gameObject.SetActive(true);
                break;
            case ChatChannelType.Private:
                _chatType.text = string.Format("[][][{0}[][]] ", Extensions.Translate("Label_SiLiao"));
                _chatType.color = new Color (0.81960785f, 0.39215687f, 0.84705883f);
                _chatType.gameObject.SetActive(true);
                break;
            case ChatChannelType.Recruitment:
                _chatType.text = string.Format("[][][{0}[][]] ", Extensions.Translate("Recruitment"));
                _chatType.color = new Color(1f,0f,0f);
                _chatType.gameObject.SetActive(true);
                _btnJoinTeam.gameObject.SetActive(true);
                _btnJoinTeam.transform.Find("lblContent").GetComponent<UILabel>().text = Extensions.Translate("JoinTeam"); 
                break;
        }
        switch (Model.Sender.hyperLinkType)
        {
            case ChatHyperlinkType.None:
                break;
            case ChatHyperlinkType.TankShowInfo:
                _btnJoinTeam.gameObject.SetActive(true);
                _btnJoinTeam.transform.Find("lblContent").GetComponent<UILabel>().text = Extensions.Translate("label_Check");        
                break;
        }
        _lblContent.text = Model.Content;
        // Private lines written by the local player show the receiver's badge, legion and name
        // after a prefix label. Private lines from others show the sender plus a suffix. For
        // example, if local UID 100 sends to UID 200, the row shows player 200's details.
        if (Model.Channel == ChatChannelType.Private)
        {
            if (Model.Sender.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
            {
                // _labelPrivate was hidden earlier in InitData, so this branch is the only place
                // it becomes visible.
                _labelPrivate.gameObject.SetActive(true);
                _labelPrivate.text = string.Format("{0} ",Extensions.Translate("Label_SaidTo"));
                if (Model.Receiver.VipLevel > 0)
                {
                    _playerVip.gameObject.SetActive(true);
                    _playerVip.spriteName = "VIP" + Model.Receiver.VipLevel;
                }
                else 
                {
                    _playerVip.gameObject.SetActive(false);
                }
                if (Model.Receiver.HaveLegion)
                {
                    _legionName.gameObject.SetActive(true);
                    _legionName.text = string.Format("[][][{0}[][]] ", Model.Receiver.LegionName);
                }
                else
                {
                    _legionName.gameObject.SetActive(false);
                }
                _playerName.text = string.Format("{0}：", Model.Receiver.Name);
            }
            else
            {
                showSenderData();
                _playerName.text = string.Format("{0}[00B0F4]{1}[-]：", Model.Sender.Name, Extensions.Translate("DuiNiShuo"));
            }
        }
        else
        {
            showSenderData();
            _playerName.text = string.Format("{0}：", Model.Sender.Name);
        }
        // Builds the dictionary now so it exists before the first click; showPopupList rebuilds it
        // again at click time.
        fillDic();
        // A closed VIP module hides the badge no matter what showSenderData or the receiver branch set.
        // It must run after them to win.
        ModuleInfo info = GameSystem.Instance.PlayerInfo.ModuleStateList.Find(p => (p.Module == Module.VIP && p.State == ModuleState.Close));
        if(info != null)
        {
            _playerVip.gameObject.SetActive(false);
        }
        // The coroutine is started on GameBaseController, so its lifetime follows that component
        // rather than this row.
        GameSystem.Instance.GameBaseController.StartCoroutine(beginTableRepos());
		// This check reads the Channel property, while the switches above read Model.Channel; the
		// caller must keep the two consistent. Clearing IsEnableShowEffect makes the effect play
		// only once per model, even if the same model is shown again.
		if(Channel == ChatChannelType.Recruitment && Model.IsEnableShowEffect == true)
		{
			EffectController effectController = this.gameObject.transform.Find("jianglitexiao").GetComponent<EffectController>();
			RenderQueueManager rqm = effectController.transform.Find("jianglitexiao").GetComponent<RenderQueueManager>();
			rqm.enabled = true;
			rqm.OnSetRenderQueueComplete = () =>
			{
				effectController.Play();
			};
			Model.IsEnableShowEffect = false;
			rqm.enabled = false;
		}
    }
	
    /// <summary>
    /// Waiting until the end of the frame lets the label and visibility changes made in InitData
    /// take effect before the table lays out its children. The position (10, 6, 0) is then applied
    /// after the reposition call.
    /// </summary>
    private IEnumerator beginTableRepos()
    {
        yield return new WaitForEndOfFrame();
        _layoutTable.BeginReposition();
        _layoutTable.transform.localPosition = new Vector3(10, 6, 0);
    }

    /// <summary>
    /// 添加点击后，事件回掉
    /// </summary>
    private void fillDic()
    {
        // Dictionary.Add throws on a duplicate key, so starting from a new dictionary is what
        // allows fillDic to run again on every popup click.
        DicChatTaskCallBack = new Dictionary<string, Action>();
        DicChatTaskCallBack.Add("PersonalInfo", personalInfoBack);
        // The invite entry appears only while the local player is in a team; OnInviteToTeam checks
        // the same flag again when it runs.
        if (GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.IsInTeam)
        {
            DicChatTaskCallBack.Add("InviteToTeam", OnInviteToTeam);            //邀请加入队伍
        }
        // Add-friend and legion-invite entries are offered only for lines written by someone else.
        if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID) //说话不是自己
        {
            PlayerModel playerInfo = GameSystem.Instance.PlayerInfo.PlayerFriendInfo.FriendsList.Find(p => p.UID == Model.Sender.UID);
            // The sender counts as a friend only if a FriendsList entry has the same UID;
            // otherwise the add-friend entry is offered.
            if (playerInfo == null)
            {
              DicChatTaskCallBack.Add("Message33", addFriend);
            }
            // Requires the local player to be in a legion and have a job rank at or above Director
            // in the LegionJobType order.
            if (GameSystem.Instance.PlayerInfo.PlayerLegionInfoModel.IsHasLegion() && GameSystem.Instance.PlayerInfo.PlayerLegionInfoModel.LegionJobType >= LegionJobType.Director)
            {
               DicChatTaskCallBack.Add(Extensions.Translate("ArmyGroupInvite"), delegate() 
               {
                  GameSystem.Instance.NetworkProxy.CsInvitationJoinLegion(Model.Sender.UID);
               });
            }
        }
        DicChatTaskCallBack.Add("Label_SiLiao", privateChatBack);                              //私聊Tab
        DicChatTaskCallBack.Add("Label_PingBi", shieldBack);                              //屏蔽
    }

    /// <summary>
    /// 填充数据
    /// </summary>
    private void showSenderData()
    {
        // A positive level picks a sprite named "VIP" plus the number; for example, level 3 gives
        // "VIP3". Zero or a negative level hides the badge.
        if (Model.Sender.VipLevel > 0)
        {
            _playerVip.gameObject.SetActive(true);
            _playerVip.spriteName = "VIP" + Model.Sender.VipLevel;
        }
        else
        {
            _playerVip.gameObject.SetActive(false);
        }
        if (Model.Sender.HaveLegion)
        {
            _legionName.gameObject.SetActive(true);
            _legionName.text = string.Format("[][][{0}[][]] ", Model.Sender.LegionName);
        }
        else
        {
            _legionName.gameObject.SetActive(false);        
        }
    }
    /// <summary>
    /// 邀请与我同队
    /// </summary>
    private void OnInviteToTeam()
    {
        if (GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.IsInTeam)
        {
            // Sends a one-player invite for the sender. It carries the current room ID, match mode
            // and play mode, plus the local player's nickname, VIP level and equipped tank id.
            int roomID = GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurRoomID;
            string roomName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
            List<long> teamPlayerIDList = new List<long>();
            teamPlayerIDList.Add(Model.Sender.UID);
            MatchMode mode = GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamMatchMode;
            PlayModeType modeType = GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamPlayerModeType;
            GameSystem.Instance.NetworkProxy.InviteBattle(roomID, teamPlayerIDList, GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname, mode, modeType, GameSystem.Instance.PlayerInfo.PlayerBaseInfo.VIPLevel,GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId);
        }
    }
    /// <summary>
    /// 弹出菜单
    /// </summary>
    /// <param name="go"></param>
    private void showPopupList(GameObject go)
    {
        // The menu is rebuilt on every click so that team, friend and legion changes since
        // InitData are reflected.
        fillDic();
        GameSystem.Instance.UIController.LobbyController.MainMenuController.PopupListMenuContoller.ShowPopupList(PopupListCallType.Chat, DicChatTaskCallBack);

    }

    /// <summary>
    /// 查看个人信息
    /// </summary>
    private void personalInfoBack()
    {
        // All non-private channels refresh the friend list and then open the sender's profile.
        // Private lines open the other party's profile: the sender's, unless the local player
        // wrote the line, in which case the receiver's.
        switch (Channel)
        {
            case ChatChannelType.None:
            case ChatChannelType.World:
            case ChatChannelType.Legion:
            case ChatChannelType.Team:
            case ChatChannelType.Recruitment:
                GameSystem.Instance.NetworkProxy.GetFriendsList();
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ShowPlayerInformation(Model.Sender.UID);
                break;
            case ChatChannelType.Private:
                if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.ShowPlayerInformation(Model.Sender.UID);
                }
                else
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.ShowPlayerInformation(Model.Receiver.UID);
                }
                break;
        }
    }
    /// <summary>
    /// 私聊
    /// </summary>
    private void privateChatBack()
    {
        // On public channels a line written by the local player gets a refusal dialog instead of a
        // private chat. On private lines the chat opens with whichever party is not the local
        // player.
        switch (Channel)
        {
            case ChatChannelType.None:
            case ChatChannelType.World:
            case ChatChannelType.Legion:
            case ChatChannelType.Team:
            case ChatChannelType.Recruitment:
                if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.ChatWindow.SetPrivateChat(Model.Sender);
                }
                else
                {
                    GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(Extensions.Translate("CannotDuiZiJiSiLiao"), DialogButtons.OK, null, true);
                }
                break;
            case ChatChannelType.Private:
                if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.ChatWindow.SetPrivateChat(Model.Sender);
                }
                else
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.ChatWindow.SetPrivateChat(Model.Receiver);
                }
                break;
        }
    }
    /// <summary>
    /// 屏蔽
    /// </summary>
    private void shieldBack()
    {
        // Uses the same party choice as privateChatBack. On public channels the local player's own
        // lines get a refusal dialog; on private lines the other party is shielded.
        switch (Channel)
        {
            case ChatChannelType.None:
            case ChatChannelType.World:
            case ChatChannelType.Legion:
            case ChatChannelType.Team:
            case ChatChannelType.Recruitment:
                if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                {
                    GameSystem.Instance.NetworkProxy.ShieldFriend(Model.Sender.UID);
                }
                else
                {
                    GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(Extensions.Translate("CannotPingBiZiJi"), DialogButtons.OK, null, true);
                }
                break;
            case ChatChannelType.Private:
                if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                {
                    GameSystem.Instance.NetworkProxy.ShieldFriend(Model.Sender.UID);
                }
                else
                {
                    GameSystem.Instance.NetworkProxy.ShieldFriend(Model.Receiver.UID);
                }
                break;
        }
    }

    private void addFriend()
    {
        // Shows a waiting indicator before sending the add-friend request for the sender.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
        GameSystem.Instance.NetworkProxy.SendAddFriend(Model.Sender.UID);
    }

    private void playerOption()
    {
        // Maps the selected item's position in items to ChatOptionType; for example, picking
        // chatList[2] gives index 2. This path asks the server for player info instead of opening
        // the profile window. The Recruitment channel is not in the inner switches, so recruitment
        // rows take no action here.
        switch ((ChatOptionType)_pop.GetComponent<UIPopupList>().items.IndexOf(_pop.GetComponent<UIPopupList>().value))
        {
            case ChatOptionType.PersonalInfo:
                switch (Channel)
                {
                    case ChatChannelType.None:
                    case ChatChannelType.World:
                    case ChatChannelType.Legion:
                    case ChatChannelType.Team:
                        GameSystem.Instance.NetworkProxy.GetFriendsList();
                        GameSystem.Instance.NetworkProxy.SendShowPlayerInfo(Model.Sender.UID);
                        break;
                    case ChatChannelType.Private:
                        if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                        {
                            GameSystem.Instance.NetworkProxy.SendShowPlayerInfo(Model.Sender.UID);
                        }
                        else
                        {
                            GameSystem.Instance.NetworkProxy.SendShowPlayerInfo(Model.Receiver.UID);
                        }
                        break;
                }
                break;
            case ChatOptionType.Recruitment:
                break;
            case ChatOptionType.PrivateChat:
                switch (Channel)
                {
                    case ChatChannelType.None:
                    case ChatChannelType.World:
                    case ChatChannelType.Legion:
                    case ChatChannelType.Team:
                        if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                        {
                            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChatWindow.SetPrivateChat(Model.Sender);
                        }
                        else
                        {
                            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(Extensions.Translate("CannotDuiZiJiSiLiao"), DialogButtons.OK, null, true);
                        }
                        break;
                    case ChatChannelType.Private:
                        if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                        {
                            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChatWindow.SetPrivateChat(Model.Sender);
                        }
                        else
                        {
                            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChatWindow.SetPrivateChat(Model.Receiver);
                        }
                        break;
                }
                break;
            case ChatOptionType.Shield:
                switch (Channel)
                {
                    case ChatChannelType.None:
                    case ChatChannelType.World:
                    case ChatChannelType.Legion:
                    case ChatChannelType.Team:
                        if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                        {
                            GameSystem.Instance.NetworkProxy.ShieldFriend(Model.Sender.UID);
                        }
                        else 
                        {
                            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(Extensions.Translate("CannotPingBiZiJi"), DialogButtons.OK, null, true);
                        }
                        break;
                    case ChatChannelType.Private:
                        if (Model.Sender.UID != GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                        {
                            GameSystem.Instance.NetworkProxy.ShieldFriend(Model.Sender.UID);
                        }
                        else
                        {
                            GameSystem.Instance.NetworkProxy.ShieldFriend(Model.Receiver.UID);
                        }
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// 设置聊天内容
    /// </summary>
    /// <param name="str"></param>
    public void SetContent(string str)
    {
        // _lblContent is only assigned in InitData, so InitData must run before this call.
        _lblContent.text = str;
    }

    private void JoinTeam()
    {
        // Joining is refused with a dialog while the game state is Matching.
        if (GameSystem.Instance.CurrentGameState != GameState.Matching)
        {
            // These two codes are passed to GetRightMatchModelTitleDes, and the message content is
            // searched for each returned title. A post containing both titles is checked against
            // both resource sets.
            int duoqiFlagMatchModel = 2;
            int defendMatchModel = 5;
            string duoqiMatchModel = GameSystem.Instance.CommonService.GetRightMatchModelTitleDes(duoqiFlagMatchModel);
            string defendMatchModeL = GameSystem.Instance.CommonService.GetRightMatchModelTitleDes(defendMatchModel);

            if (Model.Content.Contains(duoqiMatchModel))
            {
                Logger.Log("加入的是夺旗战房间");
                // If the matching mode's resources are not fully downloaded, a tip dialog is shown
                // and the join stops there.
                if (!GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.IsDupqiResourceFully())
                {
                    Logger.Log("夺旗战资源需要下载");
                    GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(Extensions.Translate("JoinDuoQiTeamTips"), DialogButtons.OK, null, true);
                    return;
                }
            }
            if (Model.Content.Contains(defendMatchModeL))
            {
                Logger.Log("加入的是守卫荣耀房间");
                if (!GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.IsDefenseResourceFully())
                {
                    Logger.Log("守卫荣耀资源需要下载");
                    GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(Extensions.Translate("JoinDefendTeamTips"), DialogButtons.OK, null, true);
                    return;
                }
            }
            // JoinType and InvitingRoomID are stored before CheckJoinTeam, so the join is recorded
            // as coming from a recruitment post for this room.
            GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.JoinType = InviteListMode.Recruitment;
            GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.InvitingRoomID = Model.RoomID;
            GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CheckJoinTeam(Model.RoomID);
        }
        else
        {
            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(Extensions.Translate("MatchingCharTips"),DialogButtons.OK,null, true);
        }
    }
	
	private void SeeTalkTankInfo()
	{
		// Whether to ask the server is decided from TankViewList, but cached data is read from
		// ViewTankInfoList. If the cache has no entry for this UID, nothing is shown.
		long userID = Model.Sender.UID;
		
		//先判断是否发送协议到服务器
		if(isSendShowTankInfoToServer(userID) == true)
		{
			//发送协议到服务器，请求同步玩家装备等
			GameSystem.Instance.NetworkProxy.CsViewTankInfo(userID);
		}
		else //不用发, 直接从客户端缓存中获取相关装备数据
		{
			TankInfo playerTankInfo = GameSystem.Instance.PlayerInfo.ViewTankInfoList.Find(p => p.UID == userID);
			
			if(playerTankInfo != null)
			{
				GameSystem.Instance.UIController.LobbyController.MainMenuController.TankInfoWindw.UpdateCurViewTankID(playerTankInfo);
				//跳转界面
				GameSystem.Instance.UIController.LobbyController.MainMenuController.TankInfoWindw.NavigateTo();
			}
		}
	} 
	
	//是否发送协议到服务器
    protected bool isSendShowTankInfoToServer(long userID)
    {
        // Returns true when this user has no view record, or when at least 15 minutes of server
        // time have passed since the last view. For example, 14 minutes elapsed gives false, so
        // the cache is used; 15 minutes gives true, so the server is asked again.
        bool result = false;

		ViewTankInfo viewTankInfo = GameSystem.Instance.PlayerInfo.TankViewList.Find(p => p.ViewedUserID == userID);
		
		if(viewTankInfo == null)
		{
			result = true;
		}
		else
		{
			TimeSpan span = GameSystem.Instance.SyncTimeManager.ServerTimeNow - viewTankInfo.LastViewTime;
			
			if(span.TotalMinutes >= 15)
			{
				result = true;	
			}
		}
        return result;
    }

}
