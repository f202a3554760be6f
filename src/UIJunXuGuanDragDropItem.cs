/*
 * Drag component for shop prop icons that turns a drop into a purchase and, depending on the
 * target, a follow-up equip. On release it rebuilds the prop from PropID and classifies the
 * surface by its DragDropObj subtype and parents. It then opens the buy window and stores one of
 * three equip handlers in DaoJvWindowController.OnBuyPropCompleteEquip. Drags from a grid without
 * JunXuGuanObj only play the click sound and finish the base release.
 */
using UnityEngine;

public class UIJunXuGuanDragDropItem : UIDragDropItem
{
    public int PropID;
    private IProp propInfo = null;
    private byte equippedIndex;
    public void init()
    {
        // cloneOnDrag makes a copy follow the pointer, so the shop icon stays in place.
        this.cloneOnDrag = true;
        propInfo = PropBase.CreateProp(PropID);
    }
    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        DragDropObj gridObj = mGrid.transform.GetComponent<DragDropObj>();
        DragDropObj surfaceObj = null;
        // surfaceObj stays null when the icon is released over nothing, so every type test below
        // fails.
        if (surface) surfaceObj = surface.transform.GetComponent<DragDropObj>();
        // The prop is rebuilt on every release with a count of 0 and not equipped, so only its ID
        // and template matter here.
        propInfo = PropBase.CreateProp(PropID);
        //静态数据的情况
        if(gridObj is JunXuGuanObj)
        {
            if (propInfo.isSkillProp())
            {
                // A skill item dropped on any equip target is bought and then equipped in the
                // skill slot, whatever the target; an icon in the warehouse grid is not one.
                if (surface && (surfaceObj is PropSkillEquipContaninerObj || surfaceObj is PropEquipContainerObj || (surfaceObj is PropIconObj && !(surface.transform.parent.parent.GetComponent<DragDropObj>() is CangKuGridObj))))
                {
                    equippedIndex = (byte)EquiptPropIndex.skill;
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnBuyPropCompleteEquip = onPropEquip;
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvBuyWindowController.ShowPropBuyWindow(propInfo);
                }
                // A warehouse drop is one of three surfaces: one whose parent holds CangKuGridObj,
                // the background, or an icon two levels under the warehouse grid. Such a drop only
                // buys. Because && binds tighter than ||, a null surface fails all three tests,
                // since surfaceObj is null.
                if ( surface && surface.transform.parent.GetComponent<DragDropObj>() is CangKuGridObj
                    || surfaceObj is CangKuBGObj
                    || (surfaceObj is PropIconObj && surface.transform.parent.parent.GetComponent<DragDropObj>() is CangKuGridObj))
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvBuyWindowController.ShowPropBuyWindow(propInfo);
                }
            }
            else
            {
                if ( surface && surface.transform.parent.GetComponent<DragDropObj>() is CangKuGridObj
                    || surfaceObj is CangKuBGObj
                    || (surfaceObj is PropIconObj && surface.transform.parent.parent.GetComponent<DragDropObj>() is CangKuGridObj))
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvBuyWindowController.ShowPropBuyWindow(propInfo);
                }
                else if (surface && surfaceObj is PropEquipContainerObj)
                {
                    // A box prop dropped on an equip slot cancels the drop. The base release runs
                    // and the method returns without buying or playing the click sound.
                    if (propInfo.GetPropTemplete().item_type == (int)PropType.PropBox)
                    {
                        base.OnDragDropRelease(surface);
                        return;
                    }
                    // The slot number comes from the container itself, and onPropEquip sends it
                    // after the purchase.
                    equippedIndex = (surfaceObj as PropEquipContainerObj).EquipIndex;
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnBuyPropCompleteEquip = onPropEquip;
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvBuyWindowController.ShowPropBuyWindow(propInfo);
                }
                else if (surface && surfaceObj is PropIconObj)//点到了IntContainer
                {
                    if (propInfo.GetPropTemplete().item_type == (int)PropType.PropBox)
                    {
                        base.OnDragDropRelease(surface);
                        return;
                    }
                    // When the drop lands on an icon already in a slot, the slot comes from the
                    // icon's parent container. The equip after purchase first unloads the current
                    // occupant.
                    equippedIndex = (surface.transform.parent.GetComponent<PropEquipContainerObj>()).EquipIndex;
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvBuyWindowController.ShowPropBuyWindow(propInfo);                    
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnBuyPropCompleteEquip = this.onPropUnLoadAndEquip;
                }
                else if (surface && surfaceObj is PropSkillEquipContaninerObj)
                {
                    if (propInfo.GetPropTemplete().item_type == (int)PropType.PropBox)
                    {
                        base.OnDragDropRelease(surface);
                        return;
                    }
                    // The skill container gives no slot here. After purchase,
                    // onBuffPropBuyCompleteEquip asks the controller for one.
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvBuyWindowController.ShowPropBuyWindow(propInfo);
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnBuyPropCompleteEquip = this.onBuffPropBuyCompleteEquip;
                }
            }
        }
        // Every path that does not return early plays the click sound and then finishes the base
        // release.
        GameSystem.Instance.SoundManager.Play(SoundManager.SoundMode.ButtonClick, null, Vector3.zero);
        base.OnDragDropRelease(surface);
    }

    #region 进行动态服务端数据请求
    /// <summary>
    /// 购买buff道具完成后去请求装备
    /// </summary>
    private void onBuffPropBuyCompleteEquip()
    {
        // GetEquipIndex reports whether the prop can be equipped and where. The loading overlay
        // and the equip request are sent only when it can; otherwise nothing happens.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.GetEquipIndex(propInfo.PropID,
        (isCanEquip, equipIndex) =>
        {
            if (isCanEquip)
            {
                GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading(true);
                GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, (byte)equipIndex);
            }
        });
    }
    /// <summary>
    /// 购买道具完成后去请求装备
    /// </summary>
    private void onPropEquip()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading(true);
        // Uses the equippedIndex stored at drop time. Another drop before the purchase completes
        // overwrites it.
        GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, this.equippedIndex);
    }
    /// <summary>
    /// 购买道具完成之后卸载所有的，装备这个
    /// </summary>
    private void onPropUnLoadAndEquip()
    {
        // Finds whichever owned prop sits at the target slot. A different, non-skill occupant is
        // unloaded first, and onPropEquip is chained through onPropUnLoadComplete. If the occupant
        // is this same prop or a skill prop, no request is sent.
        var oldPropInfo =  GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.EquipIndex == equippedIndex);
        if (oldPropInfo != null && oldPropInfo.PropID != PropID && !oldPropInfo.isSkillProp())
        {
            GameSystem.Instance.NetworkProxy.SendPropUnLoad(oldPropInfo.PropID, (byte)equippedIndex);
            GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.onPropUnLoadComplete = this.onPropEquip;
        }
        else if (oldPropInfo == null)
        {
            // An empty slot needs no unload: the bought item is equipped straight away.
            onPropEquip();
        }
    }
    #endregion
}
