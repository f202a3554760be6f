/*
 * Fills one oil claim slot of the oil-style activity panel. After OilStyleWindowController sets
 * activeData and activityStateInfo, InitData finds the widgets and writes a tip with the slot's
 * time window. It then sets the button's look from the state and shows the reward amount. The
 * button sends the activity template id to the server with CsReceiveActiveReward. InitData can run
 * again on the same component each time the panel is shown, and EventDelegate.Set keeps only one
 * click handler.
 */
using Net.Model;
using System;
using UnityEngine;

public class OilItemController : MonoBehaviour
{
    private UIButton _btnRecive;
    private UILabel _lblTips;
    private UILabel _lblOilNumber;

    private UISprite _spLingQuLabel;

    public SingleActiveData activeData;

    public ActivityStateInfo activityStateInfo;

    public void InitData()
    {
        this._btnRecive = transform.Find("Button").GetComponent<UIButton>();
        this._lblOilNumber = transform.Find("Oil/lblOilNumber").GetComponent<UILabel>();
        this._lblTips = transform.Find("lblOilTips").GetComponent<UILabel>();
        _spLingQuLabel = _btnRecive.transform.Find("spRecive").GetComponent<UISprite>();


        SetTips();
        SetButtonState();
        SetRewardIcon();

        EventDelegate.Set(this._btnRecive.onClick, new EventDelegate.Callback(this.ReciveOilReward));
    }

    public void SetTips()
    {
        // The time template is matched by the state's ActivityTimeTemplateID. After translation,
        // its note is a format string that takes the start time as {0} and the end time as {1}.
        // For example, from_hour 12 with from_minuter 0 gives "12:00".
        t_time_templete gettimeTemplate = GameSystem.Instance.ResourseManager.BaseData.t_time_templete_List
            .Find(p => p.id == activityStateInfo.ActivityTimeTemplateID);

        this._lblTips.text = string.Format(gettimeTemplate.note.Translate(),
            (ChangeToTimeFormat(gettimeTemplate.from_hour) + ":" + ChangeToTimeFormat(gettimeTemplate.from_minuter)),
            (ChangeToTimeFormat(gettimeTemplate.to_hour) + ":" + ChangeToTimeFormat(gettimeTemplate.to_minuter)));
    }

    private void SetRewardIcon()
    {
        // The translated label text is followed by the amount from getAward, which is empty for
        // rewards that are not oil or coin.
        this._lblOilNumber.text = string.Format("{0}{1}","Label_RanYou".Translate(), getAward(activeData.BaseData.prop_reward));
    }

    public void SetButtonState()
    {
        // The if/else sets either the claimable look or the gray claimed look. The switch then
        // overrides it for Complete, TiaoJianNoReach and TiaoJianReach, so only states outside
        // those three keep the else branch's look.
        if (activityStateInfo.State == ActivityState.TiaoJianReach)
        {
            this._btnRecive.normalSprite = "ranyoubuji_lingqu";
            this._spLingQuLabel.color = Color.white;
            this._btnRecive.transform.Find("Background").GetComponent<UISprite>().color = Color.white;
            _spLingQuLabel.spriteName = "ranyoubuji_lingquwenben";
            _btnRecive.enabled = true;
        }
        else
        {
            this._btnRecive.normalSprite = "ranyoubuji_yilingqu";
            _spLingQuLabel.spriteName = "ranyoubuji_yilingquwenben";
            this._spLingQuLabel.color = Color.grey;
            _btnRecive.enabled = false;
            this._btnRecive.transform.Find("Background").GetComponent<UISprite>().color = Color.grey;
        }

        switch (activityStateInfo.State)
        {
            case ActivityState.Complete:
                this._btnRecive.normalSprite = "ranyoubuji_yilingqu";
                _spLingQuLabel.spriteName = "ranyoubuji_yilingquwenben";
                this._spLingQuLabel.color = Color.grey;
                _btnRecive.enabled = false;
                this._btnRecive.transform.Find("Background").GetComponent<UISprite>().color = Color.grey;
                break;
            // This state uses its own label sprite but stays gray and disabled, like Complete.
            case ActivityState.TiaoJianNoReach:
                this._btnRecive.normalSprite = "ranyoubuji_yilingqu";
                _spLingQuLabel.spriteName = "ranyoubuji_weidacheng";
                this._spLingQuLabel.color = Color.grey;
                _btnRecive.enabled = false;
                this._btnRecive.transform.Find("Background").GetComponent<UISprite>().color = Color.grey;
                break;
            case ActivityState.TiaoJianReach:
                this._btnRecive.normalSprite = "ranyoubuji_lingqu";
                this._spLingQuLabel.color = Color.white;
                this._btnRecive.transform.Find("Background").GetComponent<UISprite>().color = Color.white;
                _spLingQuLabel.spriteName = "ranyoubuji_lingquwenben";
                _btnRecive.enabled = true;
                break;

        }
    }

    /// <summary>
    /// Reads the first id:count pair of a reward string. Oil and Coin ids return "×" followed by
    /// the count, so an Oil id with count 30 gives "×30". Every other id, Diamond included, returns
    /// an empty string.
    /// </summary>
    private string getAward(string str)
    {
        string[] strArr = str.Split(':');
        switch ((PlayerAttributeType)(int.Parse(strArr[0])))
        {
            case PlayerAttributeType.Oil:
            case PlayerAttributeType.Coin:
                return "×" + strArr[1];
            case PlayerAttributeType.Diamond:
                break;
            default:
                break;
        }
        return String.Empty;
    }

    private void ReciveOilReward()
    {
        GameSystem.Instance.NetworkProxy.CsReceiveActiveReward(activityStateInfo.ActivityTempleteID);
    }

    /// <summary>
    /// Pads the value to two digits: 5 becomes "05", and 12 stays "12".
    /// </summary>
    private string ChangeToTimeFormat(sbyte timeByte)
    {
        int time = timeByte;

        return time > 9? time.ToString(): string.Format("0{0}", time.ToString());
    }
}
