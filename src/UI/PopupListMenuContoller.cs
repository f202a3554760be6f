/*
 * Builds a popup menu from a dictionary of text keys and actions, cloning a hidden item template
 * into a grid for each entry. The menu is placed at a child anchor named after the call type, so
 * each PopupListCallType value needs a matching anchor. Choosing an item hides the menu before
 * running its action. Clicking the mask hides the menu and removes the items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友列表和聊天行共用的操作菜单：每项一个按钮（显示词表中的文字），选中后关闭菜单并执行该项
/// </summary>
public class PopupListMenuContoller : MonoBehaviour
{
    #region field attribute

    private Transform _transWindow;
    private UIGrid _gridItem;
    private GameObject _itemTemplate;

    #endregion

    #region unity

    private void Awake()
    {
        _transWindow = transform.Find("Window");
        _gridItem = transform.Find("Window/Grid").GetComponent<UIGrid>();
        _itemTemplate = transform.Find("Window/ItemTemplate").gameObject;
        // The template stays inactive so it never shows as an item; only the clones are activated.
        _itemTemplate.SetActive(false);
        // 点菜单外面关闭
        UIEventListener.Get(transform.Find("Window/Mask").gameObject).onClick = go => CloseWindow(true);
        _transWindow.gameObject.SetActive(false);
    }

    #endregion

    #region method

    /// <summary>
    /// 显示菜单，项按字典中的顺序，键是词表的键
    /// </summary>
    public void ShowPopupList(PopupListCallType callType, Dictionary<string, Action> popupItems)
    {
        // Items from the previous show are cleared first, so each call shows only the given
        // entries.
        _gridItem.ClearChilddren();
        _transWindow.localPosition = transform.Find(callType + "Anchor").localPosition;

        foreach (KeyValuePair<string, Action> popupItem in popupItems)
        {
            GameObject item = (GameObject)Instantiate(_itemTemplate);
            item.name = popupItem.Key;
            item.transform.parent = _gridItem.transform;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.transform.Find("Label").GetComponent<UILabel>().text = popupItem.Key.Translate();
            // Each click handler captures its own entry's action.
            Action onSelect = popupItem.Value;
            UIEventListener.Get(item).onClick = go =>
            {
                // The items are kept here and are cleared by the next ShowPopupList or by a mask
                // click.
                CloseWindow(false);
                onSelect.Execute();
            };
        }
        _gridItem.BeginReposition();
        _transWindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭菜单；isClearItems 为 true 时同时清掉各项
    /// </summary>
    public void CloseWindow(bool isClearItems)
    {
        _transWindow.gameObject.SetActive(false);
        if (isClearItems)
        {
            _gridItem.ClearChilddren();
        }
    }

    #endregion
}
