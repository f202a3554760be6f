/*
 * Drag-and-drop icon for one owned prop in the prop window. initData binds it to the owned prop
 * with PropID, shows its icon and a "count/max" label, and turns on clone-on-drag. On release, the
 * prop data is reloaded, then the code branches on where the drag began (the warehouse grid or an
 * equipped icon) and on the DragDropObj type under the drop point. It then sends equip, unload or
 * sell requests. Replacing an occupied slot sends an unload first and registers onPropUnLoad so
 * the equip follows when the unload completes. While the prop guide is unfinished, input is locked
 * to three guide widgets as a drag starts.
 */
using Net.Model;
using System;
using System.Linq;
using UnityEngine;

public class UIPropDragDropItem : UIDragDropItem
{
    /// <summary>
    /// Invoked with this item's GameObject when it is clicked.
    /// </summary>
    public Action<GameObject> OnClickProp;
    UISprite _spriteIcon;
    UILabel _lblPropNum;
    /// <summary>
    /// The target slot chosen at release, kept in a field so onPropUnLoad can equip into the same
    /// slot later.
    /// </summary>
    byte equippedIndex;

    //道具的 PropID：ID
    public int PropID;
    /// <summary>
    /// 将要拖放执行的道具数据
    /// </summary>
    public IProp propInfo;

    PropType _curPropType;
    /// <summary>
    /// Recomputed on each access from the prop template's item_type.
    /// </summary>
    public PropType CurPropType { get { return (PropType)propInfo.GetPropTemplete().item_type; } }

    void OnClick()
    {
        if (OnClickProp != null)
        {
            OnClickProp.Execute(this.gameObject);
        }
    }

    /// <summary>
    /// 赋道具数据，完成道具初始化
    /// </summary>
    public void initData()
    {
        // PropID must name an owned prop before this runs; the lines below dereference the result.
        propInfo = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.PropID == PropID);
        _spriteIcon = GetComponent<UISprite>();
        _lblPropNum = transform.Find("LabelNum").transform.GetComponent<UILabel>();
        transform.Find("LabelNum").gameObject.AddComponent<TweenScale>();

        //赋道具图片
        _spriteIcon.spriteName = propInfo.PropIcon;

        //赋道具数量文本
        //已装备道具数量 / 最大装备数量
        int num = Mathf.Clamp(propInfo.PropCount, 0, propInfo.MaxEquipNum);
        // The count is clamped to the equip limit. Example: 7 owned with a max of 5 shows "5/5",
        // and 3 owned shows "3/5".
        string str = string.Format("{0}/{1}", num.ToString(), propInfo.MaxEquipNum.ToString());
        _lblPropNum.text = str;

        // With clone-on-drag on, NGUI drags a copy and the original icon stays in place.
        cloneOnDrag = true;
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();

        // Only while the prop guide is not yet in the completed list: input is locked to the first
        // equip slot, the first warehouse item's icon and the first drag-root child.
        if (!GameSystem.Instance.NewbieGuideManager.GuidedIndexList.Contains((int)GuideStatus.PropGuide)) 
        {
            UIWidget forbidWidget1 = GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.transform.Find("PropContainer/EquipmentGrid/GridPropContainer0").GetComponent<UIWidget>();
            UISprite forbidWidget2 = GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.transform.Find("Window/CangKu/Scrollview/CangKuGrid").transform.GetChild(0).Find("SpritePropIcon").GetComponent<UISprite>();
            GameObject forbidWidget3 = GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.transform.Find("Window/DragRoot").GetChild(0).gameObject;
               
            GameSystem.Instance.UIController.LobbyController.MainMenuController.GuideTipsWindowController.CursorLockController.LockInput(forbidWidget1.gameObject, forbidWidget2.gameObject,forbidWidget3);
        }
    }
    protected override void OnDragDropRelease(GameObject surface)
    {
        // The DragDropObj on the item's grid decides the source branch; the item's own DragDropObj
        // is checked in the else-if.
        DragDropObj mGridDragDropObj = mGrid.gameObject.GetComponent<DragDropObj>();
        DragDropObj SurfaceObj = null;
        DragDropObj SurfaceParentObj = null;
        // With no surface, both surface objects stay null and none of the surface branches match.
        if (surface)
        {
            SurfaceObj = surface.gameObject.GetComponent<DragDropObj>();
            SurfaceParentObj = surface.transform.parent.GetComponent<DragDropObj>();
        }
        DragDropObj mTransObj = mTrans.gameObject.GetComponent<DragDropObj>();

        //重赋道具数据，以防止数据错误
        propInfo = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.PropID == PropID);

        if (mGridDragDropObj is CangKuGridObj)
        {
            //如果是藏”装备_道具‘缓冲箱‘容器”->”放道具_上（装备容器）”
            if (surface && SurfaceObj is PropEquipContainerObj)
            {
                //非技能道具
                if (!propInfo.isSkillProp())
                {
                    // Prop boxes cannot be equipped. The early return runs only the base release
                    // and skips the click sound at the end.
                    if (CurPropType == PropType.PropBox)
                    {
                        base.OnDragDropRelease(surface);
                        return;
                    }
                    equippedIndex = (SurfaceObj as PropEquipContainerObj).EquipIndex;
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading();
                    GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, equippedIndex);
                }
                else//技能道具
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading();
                    // Skill props go to the fixed skill slot whichever container they were dropped
                    // on.
                    GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, (byte)EquiptPropIndex.skill);
                }
            }
            //如果是藏”装备_道具‘缓冲箱‘图标”->”放技能“
            else if (surface && surface.transform.parent.parent != mGrid.transform && SurfaceObj is PropIconObj)
            {
                //非技能道具
                if (!propInfo.isSkillProp())
                {
                    if (CurPropType == PropType.PropBox)
                    {
                        base.OnDragDropRelease(surface);
                        return;
                    }
                    equippedIndex = SurfaceObj.transform.parent.GetComponent<PropEquipContainerObj>().EquipIndex;

                    // The prop currently in that slot is unloaded first. The equip of this prop
                    // waits for the unload-complete callback.
                    IProp oldProp = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.EquipIndex == equippedIndex);
                    GameSystem.Instance.NetworkProxy.SendPropUnLoad(oldProp.PropID, equippedIndex);

                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.onPropUnLoadComplete = onPropUnLoad;

                }
                else//技能道具
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading();
                    GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, (byte)EquiptPropIndex.skill);
                }
            }
            //如果放到”军需官“
            else if (surface && SurfaceParentObj is JunXuGuanObj)
            {
                //非技能道具
                if (!propInfo.isSkillProp())
                {
                    // Only non-skill props can be sold here; a skill prop dropped on the
                    // quartermaster only gets the base release.
                    propInfo.OnPropSale();
                }
            }
            //如果放到道具_技能”装备容器“
            else if (surface && SurfaceObj is PropSkillEquipContaninerObj)
            {
                // Prop boxes are rejected here as well, with the same early return.
                if (CurPropType == PropType.PropBox)
                {
                    base.OnDragDropRelease(surface);
                    return;
                }
                //如果放技能道具_技能
                if (propInfo.isSkillProp())
                {
                    //判断是否是当前使用坦克的技能道具
                    bool isCurTankSkillProp = (propInfo as PropSkillItem).isCurTankSkillProp();
                    if (isCurTankSkillProp)
                    {
                        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading();
                        GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, (byte)EquiptPropIndex.skill);
                    }
                    else//不是当前坦克的技能道具发出提示
                    {
                        t_player_tank_templete tankTemplate = GameSystem.Instance.PlayerInfo.GetCurrentEquipmentTankTemplate();
                        // The dialog format receives the translated prop name and the translated
                        // name of the currently equipped tank.
                        string showContent = string.Format("Label_NotMatch".Translate(), propInfo.GetPropTemplete().name.Translate(), tankTemplate.GetTankNameKey().Translate());
                        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController
                            .ShowDialog(showContent, DialogButtons.OK, null);
                        
                    }
                    
                }
                else//放道具_道具
                {
                    //顺序拖装备
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.GetEquipIndex(propInfo.PropID, (isCanEquip, equipIndex) =>
                        {
                            if (isCanEquip)
                            {
                                GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading();
                                GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, (byte)equipIndex);
                            }
                        });
                }
            }
        }
        else if (mTransObj is PropIconObj)
        {
            //如果是放入“缓冲区_道具”
            if (surface && SurfaceParentObj is CangKuGridObj ||
                SurfaceObj is CangKuBGObj)
            {
                // The dragged prop is unloaded from its own current slot, looked up fresh and
                // narrowed to byte.
                equippedIndex = (byte)GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.PropID == propInfo.PropID).EquipIndex;
                GameSystem.Instance.NetworkProxy.SendPropUnLoad(
                    propInfo.PropID,
                    equippedIndex);
            }
            //如果是放入已装备道具图标，实现换装功能--”图标_道具“到”图标_道具“
            else if (surface && SurfaceObj is PropIconObj)
            {
                // A PropEquipContainerObj parent marks a regular equip slot; without one, the
                // target icon is treated as the skill slot.
                PropEquipContainerObj peco = SurfaceObj.transform.parent.GetComponent<PropEquipContainerObj>();
                //如果源地类型已是已装备的道具_普通道具
                if (peco != null)
                {
                    equippedIndex = SurfaceObj.transform.parent.GetComponent<PropEquipContainerObj>().EquipIndex;
                    IProp oldProp = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.EquipIndex == equippedIndex);
                    // The occupant of the target slot is unloaded, then onPropUnLoad equips the
                    // dragged prop into that slot.
                    GameSystem.Instance.NetworkProxy.SendPropUnLoad(oldProp.PropID, equippedIndex);

                    GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.onPropUnLoadComplete = onPropUnLoad;
                }
                else//源地类型是已装备的道具_技能道具
                {
                    // For a skill-slot target, only the dragged prop itself is unloaded from its
                    // slot.
                    equippedIndex = (byte)GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.PropID == propInfo.PropID).EquipIndex;
                    GameSystem.Instance.NetworkProxy.SendPropUnLoad(
                        propInfo.PropID,
                        equippedIndex);
                }
            }
            //如果是放入道具容器，就卸载原装备上合装
            else if (surface && SurfaceObj is PropEquipContainerObj)
            {
                // Dropping on a slot container sends an equip for this prop into that container's
                // index directly.
                equippedIndex = (SurfaceObj as PropEquipContainerObj).EquipIndex;
                GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading();
                GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, equippedIndex);
            }
        }

        GameSystem.Instance.SoundManager.Play(SoundManager.SoundMode.ButtonClick);
        // Every path that reaches here plays the click sound, then completes NGUI's release
        // handling.
        base.OnDragDropRelease(surface);
    }


    void onPropUnLoad()
    {
        // Runs after the window reports the unload. It equips propInfo into the equippedIndex
        // stored at release.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading();
        GameSystem.Instance.NetworkProxy.SendPropEquipment(propInfo.PropID, equippedIndex);
    }
}
