/*
 * Ten-draw version of the buy result window. It keeps effects for 4 seconds and uses the
 * EffectChipBuyMore title. After the base class handles received chips, it rewrites the labels for
 * another ten-draw with its price and discount, and hides the free-time label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIChipMoreResult : UIChipBuyResult
{
    public override void InitUI()
    {
        base.InitUI();
        EffectDestroyTime = 4;
    }

    public override UnityEngine.Object GetEffectTitle()
    {
        return GridBuyResult.GetGameParam("EffectChipBuyMore");
    }

    public override void OnReceiveAwardChip(List<ChipAwardInfo> chipAwardList)
    {
        base.OnReceiveAwardChip(chipAwardList);

        updateChipAwardUI();
    }

    public override void updateChipAwardUI()
    {
        LblBuyType.text = "OnceAgainTenNumber".Translate();

        LblRemainFreeTime.gameObject.SetActive(false);

        LblTipsInResultWindow.text = "must_be_purple_chip".Translate();

        LblDiamond.text =
            GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.
                GetDiamondsToBuyChip(enumChipBuyType.BuyMore).ToString();

        int temp = GameSystem.Instance.ResourseManager.GetGameParamIntValue("discout_lottery");

        // The badge is shown only for values below 10000; 9000 is displayed as 9.
        LblDiscount.parent.gameObject.SetActive(temp < 10000);

        LblDiscount.text = string.Format("lblDazhe".Translate(), Math.Round(temp * 1.0f / 1000, 2));
    }

    public override void OnBtnAgainBuy()
    {
        base.OnBtnAgainBuy();
        // After the base handling, another ten-draw is bought only when the controller allows
        // BuyMore.
        if (GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.isEnableToBuyChip(enumChipBuyType.BuyMore))
        {
            OnBtnChipBuy(enumChipBuyType.BuyMore);
        }
    }
}
