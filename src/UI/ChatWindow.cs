/*
 * Shows the messages of one chat channel and sends new ones. OnInitMenu wires the send button and
 * one tab per channel; OnNavigatedTo registers a PlayerInfo callback that redraws on every
 * received message, and OnNavigatedFrom clears it, so redraws happen only while the window is
 * shown. The current channel and private target are shared state set by the tabs or by
 * SetPrivateChat, and each redraw rebuilds every row from PlayerInfo.GetChatList.
 */
using UnityEngine;

/// <summary>
/// 聊天界面：列出当前频道收到的消息，页签切换频道，私聊时显示私聊的对象；输入框和发送按钮发言
/// </summary>
public class ChatWindow : LobbyMenuBase
{
    #region field attribute

    private ChatActor _privateChatObject;
    private ChatChannelType _currentChatChannel = ChatChannelType.World;
    private Transform _transChannelTab;
    private UILabel _lblPrivateChatObject;
    private UIGrid _gridChat;
    private UIInput _inputChat;
    /// <summary>
    /// Incremented before each send, so the first message gets 1.
    /// </summary>
    private int _messageId;

    /// <summary>
    /// 私聊的对象
    /// </summary>
    public ChatActor PrivateChatObject
    {
        get { return _privateChatObject; }
        set { _privateChatObject = value; }
    }

    /// <summary>
    /// 当前的频道
    /// </summary>
    public ChatChannelType CurrentChatChannel
    {
        get { return _currentChatChannel; }
        set { _currentChatChannel = value; }
    }

    #endregion

    #region LobbyMenuBase

    public override void OnInitMenu()
    {
        base.OnInitMenu();
        _transChannelTab = transform.Find("ChannelTab");
        _lblPrivateChatObject = transform.Find("PrivateChat/LabelName").GetComponent<UILabel>();
        _gridChat = transform.Find("ScrollView/Grid").GetComponent<UIGrid>();
        _inputChat = transform.Find("Input").GetComponent<UIInput>();
        UIEventListener.Get(transform.Find("BtnSend").gameObject).onClick = sendChat;
        // Every channel except None needs a tab child named exactly like its enum member, since
        // switchChannel parses that name back.
        foreach (ChatChannelType channel in System.Enum.GetValues(typeof(ChatChannelType)))
        {
            if (channel != ChatChannelType.None)
            {
                UIEventListener.Get(_transChannelTab.Find(channel.ToString()).gameObject).onClick = switchChannel;
            }
        }
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
        // Replaces any earlier callback and ignores the message passed in, redrawing the whole
        // channel instead.
        GameSystem.Instance.PlayerInfo.ReceiveChatCallBack = chatModel => showCurrentChannel();
        showCurrentChannel();
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);
        GameSystem.Instance.PlayerInfo.ReceiveChatCallBack = null;
    }

    #endregion

    #region method

    /// <summary>
    /// 切换到和这个玩家的私聊
    /// </summary>
    public void SetPrivateChat(ChatActor chatActor)
    {
        // Set before NavigateTo so that OnNavigatedTo, when it runs, already draws the private
        // channel.
        _privateChatObject = chatActor;
        _currentChatChannel = ChatChannelType.Private;
        NavigateTo();
        // 已在聊天界面时不会再切换，这里刷新频道
        showCurrentChannel();
    }

    private void showCurrentChannel()
    {
        _transChannelTab.Find(_currentChatChannel.ToString()).GetComponent<UIToggle>().value = true;
        // A private channel without a target hides the name panel, which is the label's parent.
        bool isPrivateChat = _currentChatChannel == ChatChannelType.Private && _privateChatObject != null;
        _lblPrivateChatObject.transform.parent.gameObject.SetActive(isPrivateChat);
        _lblPrivateChatObject.text = isPrivateChat ? _privateChatObject.Name : string.Empty;

        // 每次刷新都按当前频道的消息重建各行
        _gridChat.ClearChilddren();
        var itemPrefab = this.transform.GetGameParam("ChatItem");
        foreach (ChatModel chatModel in GameSystem.Instance.PlayerInfo.GetChatList(_currentChatChannel))
        {
            GameObject go = (GameObject)Instantiate(itemPrefab);
            go.transform.parent = _gridChat.transform;
            // Setting transform.parent keeps the world scale, so the local scale is reset to match
            // the grid.
            go.transform.localScale = Vector3.one;
            var chatItem = go.AddComponent<ChatItemInfo>();
            chatItem.Model = chatModel;
            // The row's channel comes from the message, not from the selected tab.
            chatItem.Channel = chatModel.Channel;
            chatItem.InitData();
        }
        _gridChat.BeginReposition();
    }

    /// <summary>
    /// 点频道页签切换到这个频道
    /// </summary>
    private void switchChannel(GameObject go)
    {
        // Enum.Parse throws if a tab's name is not a ChatChannelType member.
        _currentChatChannel = (ChatChannelType)System.Enum.Parse(typeof(ChatChannelType), go.name);
        showCurrentChannel();
    }

    /// <summary>
    /// 发送输入的文字：GM 命令只在本地执行；自己的发言不在这里显示，由服务器发回后显示
    /// </summary>
    private void sendChat(GameObject go)
    {
        string text = _inputChat.value;
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        // Cleared before the GM check, so a GM command also leaves the box empty.
        _inputChat.value = string.Empty;
        if (GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.GMService.CheckCommand(text))
        {
            return;
        }
        // 私聊带对象的 UID，队伍和招募频道带当前房间号
        long id = GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurRoomID;
        if (_currentChatChannel == ChatChannelType.Private)
        {
            // Private chat without a target sends 0; every other channel, world included, sends
            // the current room id.
            id = _privateChatObject != null ? _privateChatObject.UID : 0;
        }
        GameSystem.Instance.NetworkProxy.SendChat(_currentChatChannel, text, ChatHyperlinkType.None, id, ++_messageId);
    }

    #endregion
}
