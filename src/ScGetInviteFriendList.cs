/*
 * Parses the list of users who can be invited to the team and passes it, with the result and list
 * mode, to the team controller. Nothing beyond the result is read unless the result equals 1. Each
 * user record is read in a fixed order and tagged with the message's list mode.
 */
using System.Collections.Generic;

public class ScGetInviteFriendList : NetMessageCommand
{
    /// <summary>
    /// 结果 是否成功
    /// </summary>
    public bool IsSuccess;
    /// <summary>
    /// 操作结果
    /// </summary>
    public int Result;
    /// <summary>
    /// 邀请 府上页面	
    /// </summary>
    public InviteListMode InviteListMode;
    /// <summary>
    /// 可以邀请的用户列表
    /// </summary>
    private List<InviteableUserItem> _inviteableUserItemList;
    /// <summary>
    /// Created on first access, so Execut hands the controller a non-null list even after a failed
    /// result, when the list is empty.
    /// </summary>
    public List<InviteableUserItem> InviteableUserItemList
    {
        get { if (_inviteableUserItemList == null) { _inviteableUserItemList = new List<InviteableUserItem>(); } return _inviteableUserItemList; }
    }
    public override void ReadData()
    {
        base.ReadData();
        Result = ReadInt();
        if (Result == 1)
        {
            IsSuccess = true;
            InviteListMode = (InviteListMode)ReadByte();
            int inviteUserItemCount=ReadInt();
            for (int i = 0; i <inviteUserItemCount; i++)
            {
                InviteableUserItem inviteableUserItem = new InviteableUserItem();
                inviteableUserItem.UserID = ReadLong();
                inviteableUserItem.UserNickName = ReadString();
                inviteableUserItem.UserLevel =ReadInt();
                inviteableUserItem.EquippedTankTemplateID = ReadInt();
                inviteableUserItem.JuntuanName = ReadString();
                inviteableUserItem.FriendState = (FriendState)ReadByte();
                // Copies the message-level mode onto every item, so each entry still carries it
                // once it is handled on its own.
                inviteableUserItem.InviteListMode = InviteListMode;
                InviteableUserItemList.Add(inviteableUserItem);
            }
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamBaseController.OnLoadInviteableUserList(IsSuccess,Result, InviteListMode, InviteableUserItemList);
        return true;
    }
}
