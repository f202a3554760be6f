/*
 * Shows a text-only activity panel. InitUI finds the time and description labels and hides the
 * panel. ShowWindow is called by a tab after it sets activityData, and it shows the panel with
 * that activity's time and description text.
 */
using Net.Model;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class TextStyleWindowController : MonoBehaviour
{
    private UILabel _lblTextActivityTime;
    private UILabel _lblTextActivityDescription;

    public SingleActiveData activityData;

    public List<ActivityStateInfo> activityStateList;

    public void InitUI()
    {
        this._lblTextActivityTime = transform.Find("ActivityTime/lblTimeDes").GetComponent<UILabel>();
        this._lblTextActivityDescription = transform.Find("ActivityContent/lblActivityDes").GetComponent<UILabel>();
        this.gameObject.SetActive(false);
    }

    public void ShowWindow()
    {
        this.gameObject.SetActive(true);
        this._lblTextActivityTime.text = activityData.ExtraData.activity_time_des;
        this._lblTextActivityDescription.text = activityData.ExtraData.activity_des;
    }
}
