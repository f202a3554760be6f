/*
 * Fills one shop row for a prop and routes clicks and drags on it toward buying. PropInfo must be
 * assigned before Init. Init binds the child widgets, attaches a drag component carrying the prop
 * ID to the icon, and hooks clicks on both the icon and the row to one handler. It then calls
 * InitData to fill the texts, the price and the count. Skill props that do not belong to the
 * current tank are greyed out and lose the icon's collider.
 */
using System;
using UnityEngine;

public class JunXuGuanPropItemInfo : MonoBehaviour {
    private Transform _buyWindow;      //购买道具界面

    private UILabel labelTitle;
    private UILabel labelDescription;
    private UISprite spritePropIcon;
    private UISprite spriteMoney;
    private UILabel labelMoney;
    private UILabel lblPropNum; //出售道具页面，货架描述框中的道具数量
    private UILabel lblNumPerBug;//可购买次数
    private IProp _propInfo;

    #region 属性
    public IProp PropInfo
    {
        set { _propInfo = value; }
        get { return _propInfo; }
    }
    #endregion
    public void Init()
    {
        labelTitle = (transform.FindChild("LabelTitle")).GetComponent<UILabel>();
        labelDescription = (transform.FindChild("LabelDescription")).GetComponent<UILabel>();
        spritePropIcon = (transform.FindChild("SpritePropIcon")).GetComponent<UISprite>();
        lblPropNum = spritePropIcon.transform.FindChild("LabelNum").GetComponent<UILabel>();
        //1.道具ICON，数量,拖动组件
        UIJunXuGuanDragDropItem uiDrag = spritePropIcon.transform.gameObject.AddComponent<UIJunXuGuanDragDropItem>();
        UIEventListener.Get(uiDrag.gameObject).onClick = onJunXuGuanPropItemClick;
        // Must be set before init(), which builds its own prop object from PropID.
        uiDrag.PropID = PropInfo.PropID;
        uiDrag.init();

        spriteMoney = (transform.FindChild("Money/SpriteMoney")).GetComponent<UISprite>();
        labelMoney = (transform.FindChild("Money/LabelMoney")).GetComponent<UILabel>();
        //2.事件绑定
        UIEventListener.Get(gameObject).onClick = onJunXuGuanPropItemClick;
        this.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        //3.初始化数据
        InitData();
    }

    private void InitData()
    {
        //1.标题，描写
        labelTitle.text = PropInfo.GetPropTemplete().name.Translate();
        labelDescription.text = PropInfo.GetPropShortDes();
        //2.道具Icon,数量，【拖动组件，ClickEvent】,spriteMoney
        //3.金钱
        spritePropIcon.spriteName = PropInfo.PropIcon;
        if (PropInfo.isSkillProp())
        {
            if (!(PropInfo as PropSkillItem).isCurTankSkillProp())
            {
                //1.置灰
                showSkillPropDisabledEffect(transform);
                //2.关掉碰撞体，不准点击按钮
                Destroy(transform.FindChild("SpritePropIcon").GetComponent<BoxCollider>());
            }
        }

        //钻石道具还是金币道具
        var templete = PropInfo.GetPropTemplete();
        // The currency with the larger unit price is shown, and ties (including both zero) fall to
        // diamonds. The price is the unit price times sell_num: coin 50 with sell_num 3 gives 150
        // gold.
        if (templete.coin > templete.diamond)
        {
            spriteMoney.spriteName = "IconGold";
            labelMoney.text = (templete.coin * templete.sell_num).ToString();
        }
        else
        {
            spriteMoney.spriteName = "IconDrill";
            labelMoney.text = (templete.diamond * templete.sell_num).ToString();
        }
        lblPropNum.gameObject.SetActive(true);
        // The icon count shows sell_num, the same multiplier used in the price.
        lblPropNum.text = templete.sell_num.ToString();
    }
    /// <summary>
    /// 显示技能道具灰置效果
    /// </summary>
    /// <param name="trans"></param>
    private void showSkillPropDisabledEffect(Transform trans)
    {
        // Walks every descendant depth-first and greys each UISprite and UILabel it finds. The
        // root transform itself is not recoloured.
        foreach (Transform item in trans)
        {
            if (item.GetComponent<UISprite>() != null)
                item.GetComponent<UISprite>().color = Color.gray;
            if (item.GetComponent<UILabel>() != null)
                item.GetComponent<UILabel>().color = Color.gray;

            if (item.childCount > 0)
                showSkillPropDisabledEffect(item);
        }
    }

    #region 事件
    private void onJunXuGuanPropItemClick(GameObject go)
    {
        // Buyable when the prop is not a skill prop, or is the current tank's skill prop.
        // Otherwise a dialog names the tank that uses it.
        if (!PropInfo.isSkillProp() || (PropInfo as PropSkillItem).isCurTankSkillProp())
        {
            showBuyWindow();
        }
        else
        {
            // The tank is the first template whose first comma-separated skill_group_id entry
            // equals the prop's skill id, so "12,15" matches skill 12. The format string takes the
            // prop name, then the tank name.
            string warn = string.Format(
               "Label_NeedTank".Translate(),
                PropInfo.GetPropTemplete().name.Translate(),
                GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.skill_group_id.Split(',')[0] == PropInfo.GetPropTemplete().skill.ToString()).GetTankNameKey().Translate());
            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog(warn);
        }
    }
    private void showBuyWindow()
    {
        //这里道具不会为技能装备的也不为buff装备的
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.DaoJvBuyWindowController.ShowPropBuyWindow(PropInfo);
    }
    #endregion
}
