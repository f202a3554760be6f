/// <summary>
/// 聊天消息（1702 SendChat 的应答）：频道、说话的人、私聊的对象、链接类型、内容、招募的房间号，
/// 自己的发言也由它发回；玩家各为 UID、名字、VIP 等级、军团名（空为没有军团）
/// </summary>
public class ScChat : NetMessageCommand
{
    private ChatModel _chatModel;

    public override void ReadData()
    {
        _chatModel = new ChatModel();
        // Read order: byte channel, sender, receiver, byte link type, content, int room id.
        _chatModel.Channel = (ChatChannelType)ReadByte();
        _chatModel.Sender = readChatActor();
        _chatModel.Receiver = readChatActor();
        // The link type is kept on the sender, not on the message.
        _chatModel.Sender.hyperLinkType = (ChatHyperlinkType)ReadByte();
        _chatModel.Content = ReadString();
        _chatModel.RoomID = ReadInt();
        // Every new message starts with its reward effect not yet played.
        _chatModel.IsEnableShowEffect = true;
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.OnReceiveChat(_chatModel);
        return true;
    }

    private ChatActor readChatActor()
    {
        var chatActor = new ChatActor();
        chatActor.UID = ReadLong();
        chatActor.Name = ReadString();
        chatActor.VipLevel = ReadInt();
        chatActor.LegionName = ReadString();
        // An empty or null legion name means no legion.
        chatActor.HaveLegion = !string.IsNullOrEmpty(chatActor.LegionName);
        return chatActor;
    }
}
