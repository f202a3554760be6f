/*
 * Drives the chip-core purchase panel and two side dialogs: a tips dialog shown when the chip
 * store is full, and a dialog for buying more store cells in steps of 20. InitUI must run first,
 * since it finds every label and button by path and wires all click handlers. UpdateUI refreshes
 * the single-draw and ten-draw price, discount and free-time labels from game params, player info
 * and the chip-core buy controller. Buy clicks only pass the approved purchase type to
 * OnBtnBeginBuy. The free-draw countdown listener is kept both here and in the controller's
 * TimerListenerList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIChipCoreBuy : MonoBehaviour
{
    /// <summary>
    /// Invoked by the buy-once and buy-more clicks with the chosen purchase type, and only after
    /// the controller's isEnableToBuyChip accepts that type.
    /// </summary>
    public Action<enumChipBuyType> OnBtnBeginBuy;

    private UILabel _lblRemainFreeTime;
    private UILabel _lblDiamondOnce;
    private UILabel _lblTipsOnce;

    private UIButton _btnBuyOnce;
    private UIButton _btnBuyMore;
    private UIButton _btnClose;

    private UILabel _lblDiamondMore;

    private UILabel _lblDiscountMore;
    private UILabel _lblDiscountOnce;

    /// <summary>
    /// Countdown to the next free single draw; it is replaced on each updateOnceBuyUI call while
    /// cooling down and is also tracked in the controller's TimerListenerList.
    /// </summary>
    public TimeListenerEvent TimeEventListener;

    private Transform _transWindow;
    private Transform _transHelpOnBuyOnce;
    private UILabel _lblHelpChipDesOnBuyOnce;

    private Transform _transHelpOnBuyMore;
    private UILabel _lblHelpChipDesOnBuyMore;

    private UIButton _btnHelpOnBuyOnce;
    private UIButton _btnHelpOnBuyMore;

    private Transform _transConliderOnBuyOnce;
    private Transform _transConliderOnBuyMore;

    //TipsWindow
    private Transform _transTipsWindow;
    private UILabel _lblTipsDes;

    //has btnCangku or not  will show,because tips ui is shared for cangku,and chipcore.
    private UIButton _btnChipCangku;
    private UIButton _btnAddLimit;
    private UIButton _btnCloseTipWindow;
    private UIButton _btnChipCangku2;

    //addChipWindow
    private Transform _transAddLimitWindow;

    private UIButton _btnReduce;
    private UIButton _btnAdd;
    private UIButton _btnCancel;
    private UIButton _btnOKAdd;

    private UILabel _lblDiamondNum;
    private UILabel _lblCellNum;
    /// <summary>
    /// Number of cells chosen in the add-limit dialog; the buttons keep it a multiple of 20,
    /// starting at 20.
    /// </summary>
    private int _curAddCellNum;

    private int freePrice;

    /// <summary>
    /// Setting the count also refreshes the dialog's cell and diamond labels, but only once InitUI
    /// has found them.
    /// </summary>
    public int CurAddCellNum
    {
        get { return _curAddCellNum; }
        set
        {
            _curAddCellNum = value;
            if (_lblCellNum != null)
            {
                _lblCellNum.text = _curAddCellNum.ToString();
                // Cost is charged per block of 20 cells using integer division: 40 cells with a
                // chip_store_add_diamond value of 50 gives 2 * 50 = 100.
                _lblDiamondNum.text = ((CurAddCellNum/20)*GameSystem.Instance.ResourseManager.GetGameParamIntValue("chip_store_add_diamond")).ToString();
            }
        }
    }

    /// <summary>
    /// Each path must exist under this transform; a path that is not found makes Find return null
    /// and the following GetComponent call throw.
    /// </summary>
    public void InitUI()
    {
        //BuyWindow
        _transWindow = transform.Find("Window");

        _lblRemainFreeTime = transform.Find("Window/TransChipBuy/ChipBUyOnce/LblReaminFreeTime").GetComponent<UILabel>();
        _lblDiamondOnce = transform.Find("Window/TransChipBuy/ChipBUyOnce/DiamondBG/Label").GetComponent<UILabel>();
        _lblTipsOnce = transform.Find("Window/TransChipBuy/LineBG/LblBiDe").GetComponent<UILabel>();
        _btnBuyOnce = transform.Find("Window/TransChipBuy/ChipBUyOnce/BtnBuy").GetComponent<UIButton>();
        _lblDiscountOnce = _btnBuyOnce.transform.Find("Discount/Label").GetComponent<UILabel>();

        _lblDiamondMore = transform.Find("Window/TransChipBuy/ChipBUyMore/DiamondBG/Label").GetComponent<UILabel>();
        _btnBuyMore = transform.Find("Window/TransChipBuy/ChipBUyMore/BtnBuy").GetComponent<UIButton>();
        _lblDiscountMore = _btnBuyMore.transform.Find("Discount/Label").GetComponent<UILabel>();
        _btnClose = transform.Find("Window/BtnClose").GetComponent<UIButton>();

        _btnHelpOnBuyOnce = transform.Find("Window/TransChipBuy/ChipBUyOnce/Help").GetComponent<UIButton>();
        _btnHelpOnBuyMore = transform.Find("Window/TransChipBuy/ChipBUyMore/Help").GetComponent<UIButton>();
        _transHelpOnBuyOnce = transform.Find("Window/TransChipBuy/ChipBUyOnce/HelpTips");
        // Both help panels start hidden and are opened by their Help buttons.
        _transHelpOnBuyOnce.gameObject.SetActive(false);

        _transHelpOnBuyMore = transform.Find("Window/TransChipBuy/ChipBUyMore/HelpTips");
        _transHelpOnBuyMore.gameObject.SetActive(false);

        // Each help panel's Collider child closes that panel when clicked, through the handlers
        // set further down.
        _transConliderOnBuyOnce = _transHelpOnBuyOnce.Find("Collider");
        _transConliderOnBuyMore = _transHelpOnBuyMore.Find("Collider");

        _lblHelpChipDesOnBuyOnce = _transHelpOnBuyOnce.Find("LblDes").GetComponent<UILabel>();
        _lblHelpChipDesOnBuyMore = _transHelpOnBuyMore.Find("LblDes").GetComponent<UILabel>();

        //ResultTipWindow
        _transTipsWindow = transform.Find("TipsWindow");
        _transAddLimitWindow = transform.Find("AddLimitWindow");
        _lblTipsDes = _transTipsWindow.Find("Window/LabelDescription").GetComponent<UILabel>();
        _btnChipCangku = _transTipsWindow.Find("Window/BtnChipStore").GetComponent<UIButton>();
        _btnChipCangku2 = _transTipsWindow.Find("Window/BtnChipStore2").GetComponent<UIButton>();

        _btnAddLimit = _transTipsWindow.Find("Window/BtnAddLimit").GetComponent<UIButton>();
        _btnCloseTipWindow = _transTipsWindow.Find("Window/BtnClose").GetComponent<UIButton>();

        //addchipWindow
        _btnAdd = _transAddLimitWindow.Find("Window/transInfo/BtnAdd").GetComponent<UIButton>();
        _btnReduce = _transAddLimitWindow.Find("Window/transInfo/BtnReduce").GetComponent<UIButton>();
        _btnCancel = _transAddLimitWindow.Find("Window/BtnCancel").GetComponent<UIButton>();
        _btnOKAdd = _transAddLimitWindow.Find("Window/BtnOK").GetComponent<UIButton>();
        _lblCellNum = _transAddLimitWindow.Find("Window/transInfo/Bg/Label").GetComponent<UILabel>();
        _lblDiamondNum = _transAddLimitWindow.Find("Window/GameObject/DiamondNum").GetComponent<UILabel>();

        _btnChipCangku.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnChipCangku2.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnAddLimit.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnCloseTipWindow.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        _btnAdd.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnReduce.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnCancel.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnOKAdd.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        _btnAdd.onClick.Set(() =>
        {
            // The headroom is the gap between the absolute limit and the current store size; a step
            // is taken only when the count after it still fits.
            int num = (GameSystem.Instance.PlayerInfo.PlayerchipInfo.ChipMaxLimit -
             GameSystem.Instance.PlayerInfo.PlayerchipInfo.ChipStoreMax);

            // With ChipMaxLimit 200 and ChipStoreMax 150 the headroom is 50: going from 20 to 40
            // is allowed, but going from 40 to 60 is refused.
            if (CurAddCellNum + 20 <= num)
            {
                CurAddCellNum += 20;
            }
        });

        _btnReduce.onClick.Set(() =>
        {
            // Keeps the count at 20 or more, so the request never asks for zero blocks.
            if (CurAddCellNum > 20)
            {
                CurAddCellNum -= 20;
            }
        });

        _btnCancel.onClick.Set(() =>
        {
            _transAddLimitWindow.gameObject.SetActive(false);
        });

        _btnOKAdd.onClick.Set(() =>
        {
            //此处向服务器发相应的请求

            GameSystem.Instance.NetworkProxy.ChipLibraryExpand(CurAddCellNum / 20);

            _transAddLimitWindow.gameObject.SetActive(false);
        });

        // Both store buttons act alike: they close the tips, show the buy window again, hide any
        // open buy result, then open the chip store in ChipLibrary mode. Which of the two is
        // visible depends on which Show method opened the tips.
        _btnChipCangku.onClick.Set(() =>
        {
            _transTipsWindow.gameObject.SetActive(false);

            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.UIchipCoreBuy.SetWindowActive(true);

            if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.UIChipBuyResult != null)
            {
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.UIChipBuyResult.gameObject.SetActive(false);
            }

            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipStoreControler._operationType = OperationType.ChipLibrary;

            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipStoreControler.NavigateTo();
        });

        _btnChipCangku2.onClick.Set(() =>
        {
            _transTipsWindow.gameObject.SetActive(false);

            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.UIchipCoreBuy.SetWindowActive(true);

            if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.UIChipBuyResult != null)
            {
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.UIChipBuyResult.gameObject.SetActive(false);
            }

            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipStoreControler._operationType = OperationType.ChipLibrary;

            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipStoreControler.NavigateTo();
        });

        // Moves from the full-store tips to the add-limit dialog, keeping the count that
        // ShowTipsOnAddChipLimit set.
        _btnAddLimit.onClick.Set(() =>
        {
            _transTipsWindow.gameObject.SetActive(false);
            ShowAddLimitWindow();
        });

        _btnCloseTipWindow.onClick.Set(() =>
        {
            _transTipsWindow.gameObject.SetActive(false);
        });


        // The collider's parent is the HelpTips panel, so a click anywhere on the collider
        // dismisses the help text.
        UIEventListener.Get(_transConliderOnBuyOnce.gameObject).onClick = (go) =>
        {
            _transConliderOnBuyOnce.transform.parent.gameObject.SetActive(false);
        };

        UIEventListener.Get(_transConliderOnBuyMore.gameObject).onClick = (go) =>
        {
            _transConliderOnBuyMore.transform.parent.gameObject.SetActive(false);
        };

        // The description is fetched from the controller each time the panel opens.
        _btnHelpOnBuyOnce.onClick.Set(() =>
        {
            _transHelpOnBuyOnce.gameObject.SetActive(true);
            _lblHelpChipDesOnBuyOnce.text = GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.getChipCoreDes();
        });

        _btnHelpOnBuyMore.onClick.Set(() =>
        {
            _transHelpOnBuyMore.gameObject.SetActive(true);
            _lblHelpChipDesOnBuyMore.text = GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.getChipCoreDes();
        });

        _btnBuyOnce.onClick.Set(() =>
        {
            enumChipBuyType buyType;

            // While the free draw is cooling down, the single draw is a paid BuyOnce; otherwise it
            // is BuyFree.
            if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.isCDToFreeBuyChipCore())
            {
                buyType = enumChipBuyType.BuyOnce;
            }
            else
            {
                buyType = enumChipBuyType.BuyFree;
            }

            // The controller decides whether the purchase may go ahead; if it refuses, nothing
            // reaches OnBtnBeginBuy.
            if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.isEnableToBuyChip(buyType))
            {
                OnBtnBeginBuy(buyType);
            }
        });

        _btnBuyMore.onClick.Set(() =>
        {
            if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.isEnableToBuyChip(enumChipBuyType.BuyMore))
            {
                OnBtnBeginBuy(enumChipBuyType.BuyMore);
            }
        });

        _btnClose.onClick.Set(() =>
        {
            OnBtnCloseBuyChipWindow();
        });

        _btnBuyOnce.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        _btnAddLimit.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        _btnBuyMore.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        _btnAdd.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnCancel.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnChipCangku.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnChipCangku2.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnClose.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnCloseTipWindow.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnHelpOnBuyMore.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnHelpOnBuyOnce.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnOKAdd.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnReduce.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

    }

    /// <summary>
    /// Opens the tips for a full store that can still grow. It shows the first store button and the
    /// add-limit button, and resets the cell count to 20, which also refreshes the add-limit
    /// labels.
    /// </summary>
    public void ShowTipsOnAddChipLimit()
    {
        CurAddCellNum = 20;
        _transTipsWindow.gameObject.SetActive(true);
        _btnChipCangku2.gameObject.SetActive(false);
        _btnChipCangku.gameObject.SetActive(true);
        _btnAddLimit.gameObject.SetActive(true);
        _lblTipsDes.text = "ReachChipStoreMaxTips".Translate();

    }

    /// <summary>
    /// Only the cell label is rewritten here; the diamond label keeps whatever the last
    /// CurAddCellNum assignment wrote.
    /// </summary>
    public void ShowAddLimitWindow()
    {
        _transAddLimitWindow.gameObject.SetActive(true);       
        _lblCellNum.text = _curAddCellNum.ToString();
    }

    /// <summary>
    /// Opens the tips for a store that cannot grow further: only the second store button is shown,
    /// and the add-limit button is hidden.
    /// </summary>
    public void ShowTipsOnGetMaxLimit()
    {
        _transTipsWindow.gameObject.SetActive(true);
        _lblTipsDes.text = "ReachChipStoreMaxCleanStoreTips".Translate();
        _btnChipCangku2.gameObject.SetActive(true);
        _btnChipCangku.gameObject.SetActive(false);
        _btnAddLimit.gameObject.SetActive(false);

    }

    /// <summary>
    /// Toggles only the main Window child; the tips and add-limit dialogs are separate children and
    /// are left as they are.
    /// </summary>
    public void SetWindowActive(bool isActive)
    {
        _transWindow.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Both halves read live game params and player info, so call this whenever prices, discounts
    /// or free-draw state may have changed.
    /// </summary>
    public void UpdateUI()
    {
        updateOnceBuyUI();
        updateMoreBuyUI();
    }

    //buy once ui
    private void updateOnceBuyUI()
    {
        // True means the free single draw is not yet available, so a countdown and the paid price
        // are shown.
        bool isCoolingDown = GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.isCDToFreeBuyChipCore();

        //free to buy chip core,show the lblFreeTime.
        if (isCoolingDown)
        {
            var listTimeEvt =
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.TimerListenerList;

            var endTimeCD = GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.NextFreeBuyTime;

            // Any earlier countdown is removed from both the time manager and the controller's
            // list first, so repeated UpdateUI calls leave a single live listener.
            if ((TimeEventListener != null) && listTimeEvt.Contains(TimeEventListener))
            {
                GameSystem.Instance.SyncTimeManager.RemoveTimeListener(TimeEventListener);
                listTimeEvt.Remove(TimeEventListener);
            }

            // NextFreeBuyTime is in milliseconds and the listener takes seconds, hence the
            // division by 1000; the listener ticks once per second.
            TimeEventListener = GameSystem.Instance.SyncTimeManager.AddTimeListener(endTimeCD/1000, true)
                .SetIntervalTime(1f)
                .OnUpdate(() =>
                {
                    // Ticks that arrive while the buy controller is inactive leave the label
                    // unchanged.
                    if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.gameObject.IsActive())
                    {
                        var remainTime = endTimeCD.MillisecondsToDateTime() - GameSystem.Instance.SyncTimeManager.ServerTimeNow;

                        _lblRemainFreeTime.text = string.Format("LongTimeAfterFree".Translate(), GameSystem.Instance.CommonService.GetRemainTimeString(remainTime));
                    }
                })
                .OnComplete(() =>
                {
                    // When the countdown ends, the label switches to the free text and the price
                    // to freePrice without a full UpdateUI.
                    _lblRemainFreeTime.text = "ThisTimeFree".Translate();
                    _lblDiamondOnce.text = freePrice.ToString();
                })
                .Start();

            // The listener is registered in the controller's list too, so the controller can find
            // and stop it.
            listTimeEvt.Add(TimeEventListener);
        }
        else
        {
            _lblRemainFreeTime.text = "ThisTimeFree".Translate();
        }
        // While cooling down this shows the configured single-draw diamond price; otherwise it
        // shows freePrice.
        _lblDiamondOnce.text = isCoolingDown ? GameSystem.Instance.ResourseManager.GetGameParamStringValue("chip_lottery_diamond") : freePrice.ToString();

        int tempDis = GameSystem.Instance.ResourseManager.GetGameParamIntValue("discout_lottery_single");

        // The discount badge is shown only when the param is below 10000.
        _lblDiscountOnce.parent.gameObject.SetActive(tempDis < 10000);

        // The value is divided by 1000 and rounded to two places, so 8500 is shown as 8.5 in the
        // lblDazhe format.
        _lblDiscountOnce.text = string.Format("lblDazhe".Translate(), Math.Round(tempDis * 1.0f / 1000, 2));

        // RemainTimesToGetPurpleChip fills the format's first placeholder.
        _lblTipsOnce.text = string.Format("need_times_purple_chip".Translate(),
            GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.RemainTimesToGetPurpleChip);
    }

    //buy more ui
    private void updateMoreBuyUI()
    {
        // The ten-draw price comes from the controller rather than from a param, unlike the
        // single-draw price.
        _lblDiamondMore.text = GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.GetDiamondsToBuyChip(enumChipBuyType.BuyMore).ToString();

        int temp = GameSystem.Instance.ResourseManager.GetGameParamIntValue("discout_lottery");

        // Same badge rule as the single draw but read from discout_lottery: 9000 shows the badge
        // with 9, while 10000 or more hides it.
        _lblDiscountMore.parent.gameObject.SetActive(temp < 10000);

        _lblDiscountMore.text = string.Format("lblDazhe".Translate(), Math.Round(temp * 1.0f / 1000, 2));
    }

    /// <summary>
    /// Closing goes back through the main menu controller's navigation instead of only hiding this
    /// window.
    /// </summary>
    public void OnBtnCloseBuyChipWindow()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.GoBack();
    }
}
