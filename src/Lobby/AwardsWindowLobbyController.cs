/*
 * Shows a pop-up listing awards: a title and, for each award, an item built from the AwardItem
 * prefab with an icon and a count. ShowAwards clears the old items, fills and repositions the
 * grid, and stores the close callback. The OK button hides the window and calls that callback at
 * most once. Awake finds the widgets, wires the button and its sound, and hides the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获得奖励的弹出框：标题和每项奖励的图标、数量；确定后关闭并回调
/// </summary>
public class AwardsWindowLobbyController : MonoBehaviour
{
    #region field attribute

    private UILabel _lblTitle;
    private UIGrid _gridAwards;
    private UIButton _btnOK;
    private UnityEngine.Object _awardItemObj;
    private Action _onClose;

    #endregion

    #region unity

    private void Awake()
    {
        _lblTitle = transform.Find("Window/LblTitle").GetComponent<UILabel>();
        _gridAwards = transform.Find("Window/Grid").GetComponent<UIGrid>();
        _btnOK = transform.Find("Window/BtnOK").GetComponent<UIButton>();
        _awardItemObj = this.GetGameParam("AwardItem");

        EventDelegate.Set(_btnOK.onClick, onBtnOK);
        _btnOK.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        gameObject.SetActive(false);
    }

    #endregion

    #region method

    /// <summary>
    /// 显示奖励；属性用属性图标，道具用道具模板的图标，芯片用芯片图标
    /// </summary>
    public void ShowAwards(List<AwardsInfo> awardsList, string title, Action onClose)
    {
        _onClose = onClose;
        gameObject.SetActive(true);

        _lblTitle.text = title;
        // Items from an earlier call are removed first, so repeated calls don't pile up.
        _gridAwards.ClearChilddren();
        foreach (AwardsInfo award in awardsList)
        {
            // Local position and scale are reset after parenting, so each item starts at the
            // grid's origin and scale before BeginReposition lays them out.
            GameObject awardItem = (GameObject)UnityEngine.Object.Instantiate(_awardItemObj);
            awardItem.transform.parent = _gridAwards.transform;
            awardItem.transform.localPosition = Vector3.zero;
            awardItem.transform.localScale = Vector3.one;

            awardItem.GetComponent<UISprite>().spriteName = getAwardSpriteName(award);
            awardItem.transform.Find("LblNum").GetComponent<UILabel>().text = award.Number.ToString();
        }
        _gridAwards.BeginReposition();
    }

    private string getAwardSpriteName(AwardsInfo award)
    {
        switch (award.AwardType)
        {
            case AwardType.Property:
                return GameSystem.Instance.CommonService.GetRightPropertyRes(award.TypeID);
            case AwardType.DaoJv:
                return this.GetItemSpriteName(award.TypeID.ToString());
            default:
                // Any type other than Property and DaoJv, Chip included, uses the fixed IconChip
                // sprite.
                return "IconChip";
        }
    }

    private void onBtnOK()
    {
        gameObject.SetActive(false);

        // The field is cleared before the callback runs, so one ShowAwards call invokes it at most
        // once. A callback that opens the window again keeps its new callback.
        Action onClose = _onClose;
        _onClose = null;
        onClose.Execute();
    }

    #endregion
}
