/*
 * Single-draw version of the buy result window. It keeps effects for 2 seconds and, after the base
 * class handles received chips, fills in the single-draw price, the discount, the purple-chip
 * counter and a free-draw countdown. The countdown listener is held in _timeEventListener and in
 * the controller's TimerListenerList; it is replaced on each refresh and removed when the window
 * closes. Buy-again picks a paid or free draw the same way the main buy panel does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIChipOneResult : UIChipBuyResult
{
    /// <summary>
    /// Live countdown to the next free draw, or null after the window is closed.
    /// </summary>
    private TimeListenerEvent _timeEventListener;

    /// <summary>
    /// Shown as the price when the countdown finishes.
    /// </summary>
    private int freePrice;

    public override void InitUI()
    {
        base.InitUI();
        EffectDestroyTime = 2;
    }

    public override UnityEngine.Object GetEffectTitle()
    {
        return GridBuyResult.GetGameParam("EffectChipBuyOnce");
    }

    public override void OnReceiveAwardChip(List<ChipAwardInfo> chipAwardList)
    {
        base.OnReceiveAwardChip(chipAwardList);

        updateChipAwardUI();
    }

    public override void updateChipAwardUI()
    {
        LblBuyType.text = "OnceAgainOneNumber".Translate();

        LblRemainFreeTime.gameObject.SetActive(true);

        // The badge is shown only below 10000; the text is the value divided by 1000 and rounded
        // to two places, so 8500 gives 8.5.
        int temp = GameSystem.Instance.ResourseManager.GetGameParamIntValue("discout_lottery_single");

        LblDiscount.transform.parent.gameObject.SetActive(temp < 10000);

        LblDiscount.text = string.Format("lblDazhe".Translate(), Math.Round(temp * 1.0f/1000, 2));

        LblTipsInResultWindow.text = string.Format("SomeTimeMustChipPurple".Translate(),
            GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.RemainTimesToGetPurpleChip);

        LblDiamond.text =
            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.
                GetDiamondsToBuyChip(enumChipBuyType.BuyOnce).ToString();

        long endTimeCD = GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.NextFreeBuyTime;

        // The countdown is rebuilt only while the next free time is still in the future, compared
        // in milliseconds. Otherwise the label shows the free draw.
        if (endTimeCD > GameSystem.Instance.SyncTimeManager.ServerTimeNow.GetTimestampMilliseconds())
        {
            var listTimeEvt = GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.TimerListenerList;

            // Removes the earlier countdown from both places first, so repeated refreshes do not
            // stack listeners.
            if ((_timeEventListener != null) && listTimeEvt.Contains(_timeEventListener))
            {
                GameSystem.Instance.SyncTimeManager.RemoveTimeListener(_timeEventListener);
                listTimeEvt.Remove(_timeEventListener);
            }

            // A listener is created only for a positive end time; dividing by 1000 turns
            // milliseconds into the seconds the listener takes.
            if (endTimeCD > 0)
            {
                    _timeEventListener = GameSystem.Instance.SyncTimeManager.AddTimeListener(endTimeCD/1000, true)
                        .SetIntervalTime(1f)
                        .OnUpdate(() =>
                        {
                            // No update happens while the buy controller is inactive.
                            if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.gameObject.IsActive())
                            {
                                TimeSpan remainTime = endTimeCD.MillisecondsToDateTime() - GameSystem.Instance.SyncTimeManager.ServerTimeNow;
                                LblRemainFreeTime.text = string.Format("LblRemainFreeTime".Translate(), GameSystem.Instance.CommonService.GetRemainTimeString(remainTime));
                            }
                        })
                        .OnComplete(() =>
                        {
                            // On completion, the price and label switch to the free draw without a
                            // full refresh.
                            LblDiamond.text = freePrice.ToString();
                            LblRemainFreeTime.text = "ThisTimeFree".Translate();
                        })
                        .Start();

                    listTimeEvt.Add(_timeEventListener);
            }
        }
        else
        {
            LblRemainFreeTime.text = "ThisTimeFree".Translate();
        }
    }

    public override void OnBtnCloseBuyResultWindow()
    {
        // Stopped before the base close runs, so no tick can write to labels after the window is
        // closed, and taken out of the controller's list.
        GameSystem.Instance.SyncTimeManager.RemoveTimeListener(_timeEventListener);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.TimerListenerList.Remove(_timeEventListener);
        _timeEventListener = null;
        base.OnBtnCloseBuyResultWindow();
    }

    public override void OnBtnAgainBuy()
    {
        base.OnBtnAgainBuy();

        enumChipBuyType buyType;

        // While cooling down, the next single draw is a paid BuyOnce; otherwise it is BuyFree. The
        // controller then decides whether that purchase may go ahead.
        if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.isCDToFreeBuyChipCore())
        {
            buyType = enumChipBuyType.BuyOnce;
        }
        else
        {
            buyType = enumChipBuyType.BuyFree; 
        }

        if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.isEnableToBuyChip(buyType))
        {
            OnBtnChipBuy(buyType);
        }
    }
}
