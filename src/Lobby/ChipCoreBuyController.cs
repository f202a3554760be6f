/*
 * Drives the chip lottery screen, made of a buy window and two result views for one draw and ten
 * draws. OnInitMenu initializes the views and routes the buy button to BeginBuyChip, which starts
 * a loading state and sends the request. OnReceiveAwardChip ends loading, hides the buy window and
 * hands the chips to the matching view, which stays tracked in UIChipBuyResult until
 * CloseBuyResult runs or the screen is left. OnNavigatedTo links the player's chip buy info to the
 * buy window's refresh. OnNavigatedFrom unlinks it, stops every timer in TimerListenerList and
 * hides any open result.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抽芯片界面：抽取界面（UIChipCoreBuy）和一次、十次的结果界面，以及它们的倒计时
/// </summary>
public class ChipCoreBuyController : LobbyMenuBase
{
    #region field attribute

    /// <summary>
    /// 十连抽得到的芯片数
    /// </summary>
    private const int BuyMoreChipNum = 10;

    private UIChipCoreBuy _uiChipCoreBuy;
    private UIChipOneResult _uiChipOneResult;
    private UIChipMoreResult _uiChipMoreResult;
    private UIChipBuyResult _uiChipBuyResult;
    private readonly List<TimeListenerEvent> _timerListenerList = new List<TimeListenerEvent>();

    public UIChipCoreBuy UIchipCoreBuy
    {
        get { return _uiChipCoreBuy; }
    }

    /// <summary>
    /// 正在显示的结果界面，没有时为 null
    /// </summary>
    public UIChipBuyResult UIChipBuyResult
    {
        get { return _uiChipBuyResult; }
    }

    /// <summary>
    /// 各界面的倒计时，离开界面时全部停止
    /// </summary>
    public List<TimeListenerEvent> TimerListenerList
    {
        get { return _timerListenerList; }
    }

    #endregion

    #region override

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _uiChipCoreBuy = GetComponent<UIChipCoreBuy>();
        _uiChipCoreBuy.InitUI();
        _uiChipCoreBuy.OnBtnBeginBuy = BeginBuyChip;

        _uiChipOneResult = transform.Find("ChipOneResult").GetComponent<UIChipOneResult>();
        _uiChipOneResult.InitUI();
        _uiChipMoreResult = transform.Find("ChipMoreResult").GetComponent<UIChipMoreResult>();
        _uiChipMoreResult.InitUI();
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);

        _uiChipCoreBuy.SetWindowActive(true);
        _uiChipCoreBuy.UpdateUI();

        GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.OnChipBuyInfoChange = _uiChipCoreBuy.UpdateUI;
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);

        GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.OnChipBuyInfoChange = null;

        foreach (TimeListenerEvent timeListener in _timerListenerList)
        {
            GameSystem.Instance.SyncTimeManager.RemoveTimeListener(timeListener);
        }
        _timerListenerList.Clear();

        if (_uiChipBuyResult != null)
        {
            _uiChipBuyResult.gameObject.SetActive(false);
            _uiChipBuyResult = null;
        }
    }

    #endregion

    #region method

    /// <summary>
    /// 免费抽取还在冷却中
    /// </summary>
    public bool isCDToFreeBuyChipCore()
    {
        // Both sides are in milliseconds. A next free time equal to now already counts as
        // available.
        return GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.NextFreeBuyTime > GameSystem.Instance.SyncTimeManager.ServerTimeNow.GetTimestampMilliseconds();
    }

    /// <summary>
    /// 抽取的钻石价格：免费为 0，一次为 chip_lottery_diamond，十次为十次的价格按 discout_lottery（万分比）打折
    /// </summary>
    public int GetDiamondsToBuyChip(enumChipBuyType buyType)
    {
        int onceDiamond = GameSystem.Instance.ResourseManager.GetGameParamIntValue("chip_lottery_diamond");
        switch (buyType)
        {
            case enumChipBuyType.BuyOnce:
                return onceDiamond;
            case enumChipBuyType.BuyMore:
                // Multiplies before dividing, so integer division drops only the final remainder.
                // For example, 100 per draw with a discount of 9000 gives 100*10*9000/10000 = 900.
                return onceDiamond * BuyMoreChipNum * GameSystem.Instance.ResourseManager.GetGameParamIntValue("discout_lottery") / 10000;
            default:
                // Any other buy type costs 0 diamonds.
                return 0;
        }
    }

    /// <summary>
    /// 能否抽取：芯片库放得下（放不下时提示扩容或清理），钻石足够
    /// </summary>
    public bool isEnableToBuyChip(enumChipBuyType buyType)
    {
        PlayerChipInfo chipInfo = GameSystem.Instance.PlayerInfo.PlayerchipInfo;
        // Ten draws need room for ten chips. For example, 95 chips in a store of 100 fails for ten
        // draws but passes for one.
        int chipNum = buyType == enumChipBuyType.BuyMore ? BuyMoreChipNum : 1;
        if (chipInfo.ChipStoreList.Count + chipNum > chipInfo.ChipStoreMax)
        {
            // While the capacity is still below ChipMaxLimit, the tip offers to raise it;
            // otherwise the tip says the limit is reached.
            if (chipInfo.ChipStoreMax < chipInfo.ChipMaxLimit)
            {
                _uiChipCoreBuy.ShowTipsOnAddChipLimit();
            }
            else
            {
                _uiChipCoreBuy.ShowTipsOnGetMaxLimit();
            }
            return false;
        }

        // Diamonds are checked only after space, so a full store shows the store tip even when
        // diamonds are also short.
        if (GameSystem.Instance.PlayerInfo.Diamond < GetDiamondsToBuyChip(buyType))
        {
            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog("DiamondNotEnough".Translate());
            return false;
        }
        return true;
    }

    /// <summary>
    /// 抽取说明
    /// </summary>
    public string getChipCoreDes()
    {
        return "ChipCoreBuyDes".Translate();
    }

    /// <summary>
    /// 向服务器请求抽取（4201）
    /// </summary>
    public void BeginBuyChip(enumChipBuyType buyType)
    {
        // The loading state is ended in OnReceiveAwardChip, on success and failure alike.
        WaitLoadingTask.BeginLoading(true);
        GameSystem.Instance.NetworkProxy.GetAwardResultOnBuyChipCore(buyType);
    }

    /// <summary>
    /// 抽取返回：十次的用十次结果界面，其它用一次结果界面
    /// </summary>
    public void OnReceiveAwardChip(bool isSuccess, enumChipBuyType buyType, List<ChipAwardInfo> chipAwardList)
    {
        WaitLoadingTask.EndLoading();
        if (!isSuccess)
        {
            Logger.LogWarning("Buy chip core failed!");
            return;
        }

        // Any result view still showing is hidden before the new one is chosen, so only one result
        // view is visible at a time.
        if (_uiChipBuyResult != null)
        {
            _uiChipBuyResult.gameObject.SetActive(false);
        }
        // Only BuyMore uses the ten-draw view; every other buy type uses the single-draw view.
        _uiChipBuyResult = buyType == enumChipBuyType.BuyMore ? (UIChipBuyResult)_uiChipMoreResult : _uiChipOneResult;

        _uiChipCoreBuy.SetWindowActive(false);
        _uiChipBuyResult.OnReceiveAwardChip(chipAwardList);
    }

    /// <summary>
    /// 关闭结果界面，回到抽取界面
    /// </summary>
    public void CloseBuyResult()
    {
        // Clears the tracked result, so leaving the screen later doesn't hide it again. Then the
        // buy window is shown and refreshed.
        _uiChipBuyResult.gameObject.SetActive(false);
        _uiChipBuyResult = null;
        _uiChipCoreBuy.SetWindowActive(true);
        _uiChipCoreBuy.UpdateUI();
    }

    #endregion
}
