/*
 * Shows the oil-style activity panel with two claim slots. ShowWindow maps each state in
 * activityStateList to its activity template and sorts the templates by activity_index. The first
 * template goes to the MoonOil slot and the second to the NightOil slot. Each slot's state is the
 * entry whose ActivityTimeTemplateID matches that template's activity_time. The slot controllers
 * are created on the first show and reused afterwards.
 */
using Net.Model;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class OilStyleWindowController : MonoBehaviour
{
    private Transform _transMoonOil;
    private Transform _transNightOil;

    public SingleActiveData activityData;

    public List<ActivityStateInfo> activityStateList;

    public void InitUI()
    {
        this._transMoonOil = this.transform.Find("MoonOil");
        this._transNightOil = this.transform.Find("NightOil");
        // The panel stays hidden until a tab of this style calls ShowWindow, and the activity
        // center hides it again on each tab switch.
        this.gameObject.SetActive(false);
    }

    public void ShowWindow()
    {
        this.gameObject.SetActive(true);

        List<t_activity_templete> templeteList = new List<t_activity_templete>();

        for (int i = 0; i < activityStateList.Count; i++)
        {
            t_activity_templete activityInfo = GameSystem.Instance.ResourseManager.BaseData.t_activity_templete_List.Find(p => p.id == activityStateList[i].ActivityTempleteID);

            templeteList.Add(activityInfo);
        }        

        templeteList.SortByCustom((x, y) => x.activity_index.CompareTo(y.activity_index));

        // Each slot keeps one OilItemController, added on the first show.
        var oilItemController =  _transMoonOil.gameObject.GetComponent<OilItemController>();
        if (oilItemController == null) oilItemController = _transMoonOil.gameObject.AddComponent<OilItemController>();

        oilItemController.activeData = new SingleActiveData() { BaseData = templeteList[0] };
        oilItemController.activityStateInfo = activityStateList.Find(p => p.ActivityTimeTemplateID == templeteList[0].activity_time);
        oilItemController.InitData();

        var oilItemController2 = _transNightOil.gameObject.GetComponent<OilItemController>();
        if (oilItemController2 == null) oilItemController2 = _transNightOil.gameObject.AddComponent<OilItemController>();

        oilItemController2.activeData = new SingleActiveData() { BaseData = templeteList[1] };
        oilItemController2.activityStateInfo = activityStateList.Find(p => p.ActivityTimeTemplateID == templeteList[1].activity_time);

        oilItemController2.InitData();   
    }
}
