/*
 * Builds the prop screen from the player's owned prop list and the item templates. The
 * quartermaster grid lists each template with a positive sell_num, the warehouse grid gets one row
 * per owned prop, and the three ordinary slots plus the skill slot show the equipped props. After
 * a buy, sell, equip, unload or box-open request, PlayerPropInfo stores the server's list and then
 * calls the matching On...Complete method here, which ends the loading mask and redraws. A
 * follow-up step is passed through one of the two public Action fields: it is set before the
 * request, taken and cleared when the result arrives, and run only on success.
 */
using System;
using System.Collections.Generic;
using Net.Model;
using UnityEngine;

/// <summary>
/// 道具界面：军需官（商店）、仓库、道具栏和技能道具栏；道具在它们之间拖动来购买、装备、卸下和出售
/// </summary>
public class DaoJvWindowController : LobbyMenuBase
{
    #region field attribute

    /// <summary>
    /// 普通道具栏的个数：位置 0 到技能栏之前
    /// </summary>
    private const int EquipGridCount = (int)EquiptPropIndex.skill;

    private UIGrid _junXuGuanGrid;
    private UIGrid _cangKuGrid;
    private Transform _equipmentGrid;
    /// <summary>
    /// Prefabs read with GetGameParam in OnInitMenu; createPropItem instantiates one of them for
    /// each grid row.
    /// </summary>
    private UnityEngine.Object _junXuGuanPropItemObj;
    private UnityEngine.Object _cangKuPropItemObj;
    private DaoJvBuyWindowController _daoJvBuyWindowController;
    private DaoJvSaleWindowController _daoJvSaleWindowController;
    private SkillPropEquipTipsController _skillPropEquipTipsController;

    /// <summary>
    /// 购买完成后接着执行的装备（拖动购买时设置，购买返回后执行一次）
    /// </summary>
    public Action OnBuyPropCompleteEquip;

    /// <summary>
    /// 卸下完成后接着执行的装备（换装时设置，卸下返回后执行一次）
    /// </summary>
    public Action onPropUnLoadComplete;

    public DaoJvBuyWindowController DaoJvBuyWindowController
    {
        get { return _daoJvBuyWindowController; }
    }

    public DaoJvSaleWindowController DaoJvSaleWindowController
    {
        get { return _daoJvSaleWindowController; }
    }

    #endregion

    #region override

    /// <summary>
    /// Must run before OnNavigatedTo, because that method and every redraw use the grids, prefabs
    /// and sub-windows cached here.
    /// </summary>
    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _junXuGuanGrid = transform.Find("Window/JunXuGuan/Scrollview/JunXuGuanGrid").GetComponent<UIGrid>();
        _cangKuGrid = transform.Find("Window/CangKu/Scrollview/CangKuGrid").GetComponent<UIGrid>();
        _equipmentGrid = transform.Find("PropContainer/EquipmentGrid");
        _junXuGuanPropItemObj = this.GetGameParam("JunXuGuanPropItem");
        _cangKuPropItemObj = this.GetGameParam("CangKuPropItem");

        transform.Find("PropInfo").gameObject.SetActive(false);

        _daoJvBuyWindowController = transform.Find("BuyWindow").GetComponent<DaoJvBuyWindowController>();
        _daoJvBuyWindowController.Init();
        _daoJvSaleWindowController = transform.Find("SaleWindow").GetComponent<DaoJvSaleWindowController>();
        _daoJvSaleWindowController.Init();
        _skillPropEquipTipsController = transform.Find("SkillPropEquipTips").GetComponent<SkillPropEquipTipsController>();
        // The skill tip is initialized before it is hidden.
        _skillPropEquipTipsController.Init();
        _skillPropEquipTipsController.gameObject.SetActive(false);
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        // Both grids are cleared and rebuilt on each visit, so shop stock and owned counts match
        // the data at that moment.
        updateJunXuGuan();
        UpdatePropWindow();
    }

    #endregion

    #region method

    /// <summary>
    /// 给道具找一个道具栏：已装备的放回它的栏，否则第一个空栏；没有空栏时 isCanEquip 为 false
    /// </summary>
    public void GetEquipIndex(int propID, Action<bool, int> onGetEquipIndex)
    {
        // The answer comes through the callback before this method returns; nothing here is
        // asynchronous.
        List<IProp> propList = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList;

        IProp prop = propList.Find(p => p.PropID == propID);
        // A prop that is already equipped keeps whatever EquipIndex it holds, which can be the
        // skill slot for a skill prop.
        if (prop != null && prop.IsEquipped)
        {
            onGetEquipIndex(true, prop.EquipIndex);
            return;
        }

        // Scans only the ordinary slots 0 to 2. Example: with slots 0 and 2 taken it reports
        // (true, 1); with all three taken it falls through to (false, -1).
        for (int i = 0; i < EquipGridCount; i++)
        {
            if (!propList.Exists(p => p.IsEquipped && p.EquipIndex == i))
            {
                onGetEquipIndex(true, i);
                return;
            }
        }
        onGetEquipIndex(false, -1);
    }

    /// <summary>
    /// 按玩家的道具重建仓库和道具栏
    /// </summary>
    public void UpdatePropWindow()
    {
        List<IProp> propList = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList;

        // Warehouse rows are destroyed and recreated rather than updated in place.
        _cangKuGrid.ClearChilddren();
        foreach (IProp prop in propList)
        {
            UICangKuPropItemInfo cangKuItem = createPropItem(_cangKuPropItemObj, _cangKuGrid).AddComponent<UICangKuPropItemInfo>();
            cangKuItem.PropInfo = prop;
            cangKuItem.Init();
        }
        _cangKuGrid.BeginReposition();

        // Slot i is drawn from child GridPropContainer0 to GridPropContainer2. Skill props are
        // excluded, so they never show in an ordinary slot.
        for (int i = 0; i < EquipGridCount; i++)
        {
            int equipIndex = i;
            updateEquipIcon(_equipmentGrid.Find("GridPropContainer" + i + "/SpritePropIcon"),
                propList.Find(p => p.IsEquipped && p.EquipIndex == equipIndex && !p.isSkillProp()));
        }
        // The skill slot shows the first equipped skill prop, whatever its EquipIndex.
        updateEquipIcon(_equipmentGrid.Find("SkillPropContainer/SpritePropIcon"),
            propList.Find(p => p.IsEquipped && p.isSkillProp()));
    }

    /// <summary>
    /// 装备返回
    /// </summary>
    public void OnPropEquipmentComplete(bool isSuccess)
    {
        // The loading mask ends and the window redraws on failure as well, since PlayerPropInfo
        // keeps the old list in that case.
        WaitLoadingTask.EndLoading();
        UpdatePropWindow();

        if (isSuccess)
        {
            _skillPropEquipTipsController.OnReceiveSkillEquipedComplete.Execute();
        }
    }

    /// <summary>
    /// 卸下返回：成功后执行换装的下一步
    /// </summary>
    public void OnPropUnLoadComplete(bool isSuccess)
    {
        WaitLoadingTask.EndLoading();
        UpdatePropWindow();

        // The action is taken and cleared before it runs, so it fires at most once, and a failed
        // unload discards it.
        Action onUnLoadComplete = onPropUnLoadComplete;
        onPropUnLoadComplete = null;
        if (isSuccess)
        {
            onUnLoadComplete.Execute();
        }
    }

    /// <summary>
    /// 购买返回：成功后执行拖动购买设置的装备；
    /// 没有时，买到的是当前坦克未装备的技能道具就提示装备
    /// </summary>
    public void OnBuyPropComplete(bool isSuccess)
    {
        WaitLoadingTask.EndLoading();

        Action onBuyComplete = OnBuyPropCompleteEquip;
        OnBuyPropCompleteEquip = null;
        // The pending equip is already cleared here. On failure the buy window stays open and no
        // redraw happens.
        if (!isSuccess)
        {
            return;
        }

        // PropInfo is read before the buy window is hidden.
        IProp buyProp = _daoJvBuyWindowController.PropInfo;
        _daoJvBuyWindowController.gameObject.SetActive(false);
        UpdatePropWindow();

        // When a pending equip exists, it runs instead of the skill-equip tip.
        if (onBuyComplete != null)
        {
            onBuyComplete();
            return;
        }

        // The bought prop is looked up by ID in the refreshed owned list, because that copy
        // carries IsEquipped. The tip appears only for an unequipped skill prop of the current
        // tank.
        IProp ownedProp = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.PropID == buyProp.PropID);
        if (ownedProp != null && ownedProp.isSkillProp() && !ownedProp.IsEquipped && (ownedProp as PropSkillItem).isCurTankSkillProp())
        {
            _skillPropEquipTipsController.showEquipSkillPropTip(ownedProp);
        }
    }

    /// <summary>
    /// 出售返回
    /// </summary>
    public void OnSalePropComplete(bool isSuccess)
    {
        WaitLoadingTask.EndLoading();
        if (isSuccess)
        {
            // On failure the sale window stays open so the player can retry.
            _daoJvSaleWindowController.gameObject.SetActive(false);
            UpdatePropWindow();
        }
    }

    /// <summary>
    /// 开箱返回
    /// </summary>
    public void OnOpenPropComplete(bool isSuccess)
    {
        WaitLoadingTask.EndLoading();
        if (isSuccess)
        {
            UpdatePropWindow();
        }
    }

    /// <summary>
    /// 军需官：出售（sell_num 大于 0）的道具各一条
    /// </summary>
    private void updateJunXuGuan()
    {
        _junXuGuanGrid.ClearChilddren();
        foreach (t_item_templete itemTemplete in GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List)
        {
            // CreateProp is called only when sell_num > 0. Any null result, from either the check
            // or CreateProp, skips the template.
            PropBase prop = itemTemplete.sell_num > 0 ? PropBase.CreateProp(itemTemplete.id) : null;
            if (prop == null)
            {
                continue;
            }
            JunXuGuanPropItemInfo junXuGuanItem = createPropItem(_junXuGuanPropItemObj, _junXuGuanGrid).AddComponent<JunXuGuanPropItemInfo>();
            junXuGuanItem.PropInfo = prop;
            junXuGuanItem.Init();
        }
        _junXuGuanGrid.BeginReposition();
    }

    /// <summary>
    /// 道具栏的图标：有装备的道具时显示并可拖动，没有时隐藏
    /// </summary>
    private void updateEquipIcon(Transform transIcon, IProp equippedProp)
    {
        transIcon.gameObject.SetActive(equippedProp != null);
        if (equippedProp == null)
        {
            return;
        }

        // The slot icons persist across redraws, unlike grid rows, so their components are added
        // once and then reused.
        if (transIcon.GetComponent<PropIconObj>() == null)
        {
            transIcon.gameObject.AddComponent<PropIconObj>();
        }
        UIPropDragDropItem dragItem = transIcon.GetComponent<UIPropDragDropItem>() ?? transIcon.gameObject.AddComponent<UIPropDragDropItem>();
        // PropID is set before initData so the drag item initializes for the new prop.
        dragItem.PropID = equippedProp.PropID;
        dragItem.initData();
    }

    private GameObject createPropItem(UnityEngine.Object propItemObj, UIGrid grid)
    {
        GameObject propItem = (GameObject)UnityEngine.Object.Instantiate(propItemObj);
        // Setting transform.parent keeps the world transform, so the local position and scale are
        // reset for the grid's reposition to lay the row out.
        propItem.transform.parent = grid.transform;
        propItem.transform.localPosition = Vector3.zero;
        propItem.transform.localScale = Vector3.one;
        return propItem;
    }

    #endregion
}
