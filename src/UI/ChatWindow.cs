using UnityEngine;

/// <summary>
/// 聊天界面：按频道显示，私聊时显示私聊的对象
/// </summary>
public class ChatWindow : LobbyMenuBase
{
    #region field attribute

    private ChatActor _privateChatObject;
    private ChatChannelType _currentChatChannel = ChatChannelType.World;
    private Transform _transChannelTab;
    private UILabel _lblPrivateChatObject;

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
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
        showCurrentChannel();
    }

    #endregion

    #region method

    /// <summary>
    /// 切换到和这个玩家的私聊
    /// </summary>
    public void SetPrivateChat(ChatActor chatActor)
    {
        _privateChatObject = chatActor;
        _currentChatChannel = ChatChannelType.Private;
        NavigateTo();
        // 已在聊天界面时不会再切换，这里刷新频道
        showCurrentChannel();
    }

    private void showCurrentChannel()
    {
        _transChannelTab.Find(_currentChatChannel.ToString()).GetComponent<UIToggle>().value = true;
        bool isPrivateChat = _currentChatChannel == ChatChannelType.Private && _privateChatObject != null;
        _lblPrivateChatObject.transform.parent.gameObject.SetActive(isPrivateChat);
        _lblPrivateChatObject.text = isPrivateChat ? _privateChatObject.Name : string.Empty;
    }

    #endregion
}
