/*
 * Shared prop model built from a server-supplied ID and count. CreateProp looks up the item
 * template and picks the subclass by item_type. It returns null when the template is missing, or
 * the type is a pickup or unknown. The fields hold the ID, count and equip state. Template data is
 * looked up again by ID on every GetPropTemplete call and is never cached.
 */
using System;
using System.Linq;
using UnityEngine;
using Net.Model;

public partial class PropBase : IProp {

    int _propID;
    bool _isEquipped;
    int _equipIndex;
    int _curEquipCount;
    int _propCount;

    /// <summary>
    /// 工厂方法（必须实现的）
    /// </summary>
    public static PropBase CreateProp(int propID,int propNum = 0,bool isEquipped = false, int equipIndex = -1)
    {
        PropBase prop = null;
        t_item_templete templete = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(p => p.id == propID);
        if (templete == null)
        {
            Logger.LogError("接收到服务器发来的不存在的道具，propID：" + propID);
            return null;
        }
        // BuffProp gives PropBuffItem, while SkillProp and PropBox both give PropSkillItem. Any
        // other type leaves prop null, so null is returned.
        switch ((PropType)templete.item_type)
        {
            case PropType.PickUpProp:
                break;
            case PropType.BuffProp:
                prop = new PropBuffItem();
                break;
            case PropType.SkillProp:
                prop = new PropSkillItem();
                break;
            case PropType.PropBox:
                prop = new PropSkillItem();
                break;
            default:
                break;
        }
        if (prop != null)
        {
            // Fields are set only on a created prop. CurEquipCount keeps its default of 0.
            prop._propID = propID;
            prop.PropCount = propNum;
            prop._isEquipped = isEquipped;
            prop._equipIndex = (byte)equipIndex;
        }
        return prop;
    }

    #region 属性（实现接口的）
    public int PropID
    {
        get { return _propID; }
    }
    public bool IsEquipped
    {
        get { return _isEquipped; }
        set { _isEquipped = value; }
    }
    public int EquipIndex
    {
        get { return _equipIndex; }
        set { _equipIndex = value; }
    }
    public int CurEquipCount
    {
        get { return _curEquipCount; }
        set { _curEquipCount = value; }
    }
    #endregion    

    #region 方法（实现接口的）
    public t_item_templete GetPropTemplete()
    {
        // Linear search of the template list. Returns null when no template has this ID.
        return GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(P => P.id == PropID); ;
    }
    public virtual void OnPropSale()
    {
        // Only opens the sale window when PropGuide is in the guide manager's GuidedIndexList;
        // otherwise the call does nothing.
        if (!GameSystem.Instance.NewbieGuideManager.GuidedIndexList.Contains((int)GuideStatus.PropGuide))
            return;

        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvSaleWindowController.ShowPropSaleWindow(this);
    }

    public int PropCount
    {
        get
        {
            return _propCount;
        }
        set
        {
            _propCount = value;

        }
    }

    public bool isSkillProp()
    {
        // Skill props are identified by the template's item_type alone. PropBox items, though
        // built as PropSkillItem, return false.
        return this.GetPropTemplete().item_type == (int)PropType.SkillProp;
    }
    #endregion
}
