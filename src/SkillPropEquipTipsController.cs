/*
 * Popup that asks whether to equip a skill prop. Init must run first to bind the close and equip
 * buttons. showEquipSkillPropTip stores the prop ID and shows the popup. Equip sends the request
 * for the stored ID, then sets OnReceiveSkillEquipedComplete so that invoking it hides the popup.
 */
using System;
using UnityEngine;
using Net.Model;

public class SkillPropEquipTipsController : MonoBehaviour {
    public Action OnReceiveSkillEquipedComplete;

    int _curEquipSkillPropID;
    UIButton _btnClose;
    UIButton _btnSend;

    public void Init()
    {
        _btnClose = transform.FindChild("BtnClose").GetComponent<UIButton>();
        _btnSend = transform.FindChild("BtnEquip").GetComponent<UIButton>();
        EventDelegate.Set(_btnClose.onClick, () => { onBtnClose(); });
        EventDelegate.Set(_btnSend.onClick, () => { onBtnSendEquipProp(_curEquipSkillPropID);
                                                    OnReceiveSkillEquipedComplete = new Action(onBtnClose);
        });
    }
    private void onBtnClose()
    {
        gameObject.SetActive(false);
    }
    public void showEquipSkillPropTip(IProp propInfo)
    {
        _curEquipSkillPropID = propInfo.PropID;
        gameObject.SetActive(true);
    }
    #region 网络协议
    /// <summary>
    /// 发送装备道具协议，并开启等待界面
    /// </summary>
    private void onBtnSendEquipProp(int propID)
    {
        // The loading overlay starts before the request, and the prop is always sent to the skill
        // slot index.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading(true);
        GameSystem.Instance.NetworkProxy.SendPropEquipment(propID, (byte)EquiptPropIndex.skill); //技能栏 
    }
    #endregion
    #region 事件
    private void OnClick()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
