/*
 * Warehouse row for one owned prop, plus the shared prop detail window it opens. PropInfo must be
 * set before Init. Init binds the row widgets and the detail window, adds drag and click handling
 * to the icon, then fills the row through InitData. A click opens the detail window, which
 * re-reads the owned prop list and shows the count. For boxes it also shows open-one and open-all
 * buttons wired to server requests. The window's handler is registered as
 * PlayerPropInfo.OnOpenBoxComplete and cleared on close.
 */
using System;
using System.Linq;
using UnityEngine;
using Net.Model;

public class UICangKuPropItemInfo : MonoBehaviour{
    private UILabel _lblTitle;
    private UILabel _lblDescription;
    private UILabel _lblPropCount;
    private UILabel _lblNum;           //仓库道具描述面板里的数量
    private Transform _sallWindow;     //购买道具界面
    private UIGrid _cangKuGrid;

    private Transform _cangKuPropItemInfoWindow; //仓库道具描述界面
    private UISprite _propItemInfoSprite; //仓库描述界面的道具图片
    private UILabel _lblPropItemDes;
    private UILabel _lblPropItemTitle;
    private UIButton _btnCanclePropInfoWindow;//仓库取消道具信息界面
    private UIButton _btnOpenOneBox;      //仓库单个开箱按钮
    private UIButton _btnOpenAllBox;        //仓库批量开箱依赖
    private UILabel _lblOpenNum;          //仓库批量开箱的数量

    private IProp _propInfo;            //道具信息
    private int _propCount;             //道具数量
    private int _maxOpenPropNum;        //可以批量开箱的数量变量

    #region 属性
    public IProp PropInfo
    {
        set { _propInfo = value; }
        get { return _propInfo; }
    }
    /// <summary>
    /// 可开启道具最大数量
    /// </summary>
    public int MaxOpenPropNum
    {
        get
        {
            // Re-read from the open_chip_box_num game parameter on every access. The field only
            // caches the last value read.
            _maxOpenPropNum = GameSystem.Instance.ResourseManager.GetGameParamIntValue("open_chip_box_num");
            return _maxOpenPropNum;
        }
    }
    #endregion

    public void Init()
    {
        _lblTitle = transform.FindChild("LabelTitle").GetComponent<UILabel>();
        _lblDescription = transform.FindChild("LabelDescription").GetComponent<UILabel>();

        _lblPropCount = transform.FindChild("SpritePropIcon/LabelNum").GetComponent<UILabel>();
        // The detail window is one shared object under the prop window controller, so every row
        // writes into the same widgets.
        _cangKuPropItemInfoWindow = GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.transform.FindChild("PropInfo");
        _propItemInfoSprite = _cangKuPropItemInfoWindow.FindChild("Window/SpritePropIcon").GetComponent<UISprite>();
        _lblNum = _propItemInfoSprite.transform.Find("LblNum").GetComponent<UILabel>();
        _lblPropItemDes = _cangKuPropItemInfoWindow.FindChild("Window/LabelDescription").GetComponent<UILabel>();
        _lblPropItemTitle = _cangKuPropItemInfoWindow.FindChild("Window/LabelTitle").GetComponent<UILabel>();
        _btnCanclePropInfoWindow = _cangKuPropItemInfoWindow.FindChild("Window/BtnClose").GetComponent<UIButton>();
        _btnOpenOneBox = _cangKuPropItemInfoWindow.Find("Window/BtnOpenOne").GetComponent<UIButton>();
        _btnOpenAllBox = _cangKuPropItemInfoWindow.Find("Window/BtnOpenAll").GetComponent<UIButton>();
        _lblOpenNum = _btnOpenAllBox.transform.Find("LblContent").GetComponent<UILabel>();

        //道具
        transform.Find("SpritePropIcon").gameObject.AddComponent<PropIconObj>();//设置成CangKuGridObj导致无法拖动道具到出售界面右下角的回收
        UIPropDragDropItem uiDrag = transform.Find("SpritePropIcon").gameObject.AddComponent<UIPropDragDropItem>();
        uiDrag.PropID = _propInfo.PropID;
        uiDrag.OnClickProp = showPropItemInfoWindow;
        uiDrag.initData();
        UIEventListener.Get(gameObject).onClick = showPropItemInfoWindow;
        EventDelegate.Set(_btnCanclePropInfoWindow.onClick, () =>{
            _cangKuPropItemInfoWindow.gameObject.SetActive(false);
            GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnOpenBoxComplete = null;  //兼容切换控制器，但连续点击界面不销毁的情况
        });

        //事件绑定，播放单击事件声音
        this.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnCanclePropInfoWindow.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnOpenOneBox.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnOpenAllBox.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        //【菊花旋转容错，事件过滤器】
        _btnOpenOneBox.gameObject.AddComponent<UIEventFilterGroup>().SetEventMinIntervalSecconds(1);
        _btnOpenAllBox.gameObject.AddComponent<UIEventFilterGroup>().SetEventMinIntervalSecconds(1);

        InitData();
    }
    private void InitData()
    {
        //道具列表里的数据
        _lblTitle.text = PropInfo.GetPropTemplete().name.Translate();
        _lblDescription.text = PropInfo.GetPropShortDes();
        // An equipped prop shows only the units beyond MaxEquipNum: 7 owned with MaxEquipNum 3
        // shows 4.
        if (PropInfo.IsEquipped)
            _propCount = PropInfo.PropCount - PropInfo.MaxEquipNum;
        else
            _propCount = PropInfo.PropCount;
        _lblPropCount.text = _propCount.ToString();
        // The money sprite and label are hidden, since warehouse rows show no price.
        transform.FindChild("Money/SpriteMoney").gameObject.SetActive(false);
        transform.FindChild("Money/LabelMoney").gameObject.SetActive(false);
    }

    #region 购物窗口代码
    /// <summary>
    /// 实例化道具信息面板，作为事件，新手引导用到了
    /// </summary>
    /// <param name="propItem"></param>
    private void showPropItemInfoWindow(GameObject propItem)
    {
        // Clicks are ignored until PropGuide is in GuidedIndexList. After that, this row's handler
        // is stored as OnOpenBoxComplete, replacing any earlier row's, before the window is
        // filled.
        if (!GameSystem.Instance.NewbieGuideManager.GuidedIndexList.Contains((int)GuideStatus.PropGuide))
            return;
        
        GameSystem.Instance.PlayerInfo.PlayerPropInfo.OnOpenBoxComplete = this.showPropItemInfoWindow;  //一定要在前方否者无法完成聚类化封装
        this.showPropItemInfoWindow();
    }

    private void showPropItemInfoWindow()
    {
        //仓库道具详情界面的描述和标题
        _lblPropItemDes.text = PropInfo.GetPropDes();
        _propItemInfoSprite.spriteName = PropInfo.PropIcon;
        _lblPropItemTitle.text = PropInfo.GetPropTemplete().name.Translate();

        // If no owned prop has this ID, the window is hidden, and the button setup below still
        // runs with the old PropInfo.
        IProp prop = GameSystem.Instance.PlayerInfo.PlayerPropInfo.PlayerOwnedPropList.Find(p => p.PropID == PropInfo.PropID);
        if (prop != null)
        {
            // 道具列表每次应答都换成新的对象，数量取列表里现在的这一个
            PropInfo = prop;
            _cangKuPropItemInfoWindow.gameObject.SetActive(true);
            _lblNum.text = prop.PropCount.ToString();
        }
        else
        {
            _cangKuPropItemInfoWindow.gameObject.SetActive(false);
        }

        //处理按钮事件
        bool isBox = (PropInfo.GetPropTemplete().can_not_use_house == 1? true:false);
        // The open-all count is capped: with 25 owned and open_chip_box_num 10 it opens 10, and
        // with 4 owned it opens 4.
        var enableOpenPropNum = PropInfo.PropCount > MaxOpenPropNum ? MaxOpenPropNum : PropInfo.PropCount;
        _lblOpenNum.text = string.Format("OpenAllBox".Translate(), enableOpenPropNum);
        _btnOpenAllBox.gameObject.SetActive(isBox);
        _btnOpenOneBox.gameObject.SetActive(isBox);
        // EventDelegate.Set replaces earlier handlers, so each refresh rebinds both buttons. The
        // open-all lambda captures the count computed on this refresh. Both buttons start the
        // loading overlay before sending the request.
        EventDelegate.Set(_btnOpenOneBox.onClick,
            () => { GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading(true); GameSystem.Instance.NetworkProxy.OpenProp(PropInfo.PropID, 1); });
        EventDelegate.Set(_btnOpenAllBox.onClick,
            () => { GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading(true); GameSystem.Instance.NetworkProxy.OpenProp(PropInfo.PropID, enableOpenPropNum); });
    }
    #endregion
}
