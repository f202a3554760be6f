/*
 * Queue of dialogs drawn on one shared dialog object, where the head of _dialogList is the dialog
 * on screen and the rest wait. ShowDialog queues a dialog and draws it only if the list was empty.
 * A button click removes the head, hides the panel, runs its callback with the pressed button,
 * then shows the next one. The button set chooses which of OK, Cancel, Yes and No are visible.
 * Awake must run before any ShowDialog, since it caches the child objects and wires the clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局对话框：同一时间显示一个，后来的排在后面，按下按钮后关闭并把按下的按钮交给回调，再显示下一个
/// </summary>
public class WindowController : MonoBehaviour
{
    #region 对话框数据

    private class DialogInfo
    {
        public string Content;
        public string Title;
        public DialogButtons Buttons;
        public Action<DialogResult> Callback;
        public bool IsShowMask;
    }

    #endregion

    #region field attribute

    /// <summary>
    /// Index 0 is the dialog on screen; entries after it wait their turn in arrival order.
    /// </summary>
    private readonly List<DialogInfo> _dialogList = new List<DialogInfo>();

    private GameObject _dialog;
    private GameObject _mask;
    private UILabel _lblTitle;
    private UILabel _lblContent;
    private GameObject _btnOK;
    private GameObject _btnCancel;
    private GameObject _btnYes;
    private GameObject _btnNo;

    #endregion

    #region unity

    private void Awake()
    {
        _dialog = transform.Find("Dialog").gameObject;
        _mask = transform.Find("Dialog/Mask").gameObject;
        _lblTitle = transform.Find("Dialog/LabelTitle").GetComponent<UILabel>();
        _lblContent = transform.Find("Dialog/LabelContent").GetComponent<UILabel>();
        _btnOK = transform.Find("Dialog/BtnOK").gameObject;
        _btnCancel = transform.Find("Dialog/BtnCancel").gameObject;
        _btnYes = transform.Find("Dialog/BtnYes").gameObject;
        _btnNo = transform.Find("Dialog/BtnNo").gameObject;

        UIEventListener.Get(_btnOK).onClick = go => onDialogButtonClick(DialogResult.OK);
        UIEventListener.Get(_btnCancel).onClick = go => onDialogButtonClick(DialogResult.Cancel);
        UIEventListener.Get(_btnYes).onClick = go => onDialogButtonClick(DialogResult.Yes);
        UIEventListener.Get(_btnNo).onClick = go => onDialogButtonClick(DialogResult.No);

        _dialog.SetActive(false);
    }

    #endregion

    #region method

    /// <summary>
    /// 显示无标题的对话框
    /// </summary>
    /// <param name="content">显示的内容</param>
    /// <param name="buttons">显示的按钮</param>
    /// <param name="callback">按下按钮后的回调，可以为空</param>
    /// <param name="isShowMask">是否显示遮罩，挡住后面界面的点击</param>
    public void ShowDialog<T>(T content, DialogButtons buttons = DialogButtons.OK, Action<DialogResult> callback = null, bool isShowMask = false)
    {
        ShowDialog(content, string.Empty, buttons, callback, isShowMask);
    }

    /// <summary>
    /// 显示带标题的对话框
    /// </summary>
    public void ShowDialog<T>(T content, string title, DialogButtons buttons, Action<DialogResult> callback, bool isShowMask)
    {
        var dialogInfo = new DialogInfo();
        // Content can be of any type and is stored as its ToString text, so a null reference
        // passed as content throws here.
        dialogInfo.Content = content.ToString();
        dialogInfo.Title = title;
        dialogInfo.Buttons = buttons;
        dialogInfo.Callback = callback;
        dialogInfo.IsShowMask = isShowMask;
        _dialogList.Add(dialogInfo);

        // 已有对话框显示时排在后面，等前面的关闭
        if (_dialogList.Count == 1)
        {
            showCurrentDialog();
        }
    }

    /// <summary>
    /// 关闭所有对话框，不调用它们的回调
    /// </summary>
    public void ClearAllDialog()
    {
        _dialogList.Clear();
        _dialog.SetActive(false);
    }

    private void showCurrentDialog()
    {
        DialogInfo dialogInfo = _dialogList[0];
        _lblTitle.text = dialogInfo.Title;
        _lblContent.text = dialogInfo.Content;
        _mask.SetActive(dialogInfo.IsShowMask);
        // Each button set maps to visible buttons: OK shows only OK, OKCancel shows OK and Cancel,
        // Yes shows only Yes, YesNo shows Yes and No.
        _btnOK.SetActive(dialogInfo.Buttons == DialogButtons.OK || dialogInfo.Buttons == DialogButtons.OKCancel);
        _btnCancel.SetActive(dialogInfo.Buttons == DialogButtons.OKCancel);
        _btnYes.SetActive(dialogInfo.Buttons == DialogButtons.Yes || dialogInfo.Buttons == DialogButtons.YesNo);
        _btnNo.SetActive(dialogInfo.Buttons == DialogButtons.YesNo);
        _dialog.SetActive(true);
    }

    private void onDialogButtonClick(DialogResult result)
    {
        // An empty queue means there is nothing to close, as after ClearAllDialog.
        if (_dialogList.Count == 0)
        {
            return;
        }

        DialogInfo dialogInfo = _dialogList[0];
        // The head is removed before the callback runs, so a dialog opened from the callback when
        // the queue is otherwise empty is shown at once, and the check below just redraws it.
        _dialogList.RemoveAt(0);
        _dialog.SetActive(false);
        // 回调里可能再显示对话框，它会排在剩下的后面
        dialogInfo.Callback.Execute(result);

        if (_dialogList.Count > 0)
        {
            showCurrentDialog();
        }
    }

    #endregion
}
