/*
 * Shows a popup of active buffs. Init caches the grid, tween, panel and close button, and wires
 * the button to deactivate the popup, so it must run before ShowBuffActive. ShowBuffActive
 * rebuilds the grid with one "SpBuff" icon per BuffActiveInfo, each labelled with its level, then
 * activates, repositions and fades the popup in. BuffActiveInfo and PropertyStateInfo are plain
 * data holders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropertyStateController : MonoBehaviour
{
    UIGrid _gdBuffList;
    TweenAlpha _taSelf;
    UIPanel _panelSelf;
    UIButton _btnClose;
    public void Init()
    {
        _gdBuffList = transform.Find("Window/Grid").GetComponent<UIGrid>();
        _taSelf = transform.GetComponent<TweenAlpha>();
        _panelSelf = transform.GetComponent<UIPanel>();
        _btnClose = transform.Find("Window/BtnOK").GetComponent<UIButton>();
        // EventDelegate.Set replaces any handlers already on onClick, so repeated Init calls don't
        // stack close handlers.
        EventDelegate.Set(_btnClose.onClick, () =>
        {
            gameObject.SetActive(false);
        });
    }
    public void ShowBuffActive(List<BuffActiveInfo> activeInfo)
    {
        _gdBuffList.ClearChilddren();

        GameObject tempObj = null;
        // The icon template is fetched once and cloned for every entry.
        UnityEngine.Object tempRes = _gdBuffList.transform.GetGameParam("SpBuff");
        for (int i = 0; i < activeInfo.Count; i++)
        {
            tempObj = inistanceObj(tempRes, _gdBuffList.transform);
            tempObj.GetComponent<UISprite>().spriteName = activeInfo[i].IconName;
            tempObj.transform.Find("lv").GetComponent<UILabel>().text = string.Format("Lv{0}", activeInfo[i].Level);
        }

        //显示窗口
        transform.gameObject.SetActive(true);
        // Repositions after the object is active and all children exist, so the grid lays out the
        // new icons.
        _gdBuffList.Reposition();
        // Alpha is forced to 1, then the tween restarts from its start value so each show replays
        // the fade.
        _panelSelf.alpha = 1;
        _taSelf.ResetToBeginning();
        _taSelf.PlayForward();
    }

    GameObject inistanceObj(UnityEngine.Object obj, Transform target)
    {
        GameObject ent = UnityEngine.Object.Instantiate(obj) as GameObject;
        // After parenting, the local transform is reset so the clone sits at the grid origin with
        // unit scale before Reposition moves it.
        ent.transform.parent = target;
        ent.transform.localPosition = Vector3.zero;
        ent.transform.localScale = Vector3.one;
        ent.transform.localRotation = Quaternion.identity;

        return ent;
    }
}

public class BuffActiveInfo
{
    List<Net.Model.t_buff_templete> _buffList;

    public string IconName { get; set; }
    public int Level { get; set; }
    public List<Net.Model.t_buff_templete> BuffList
    {
        get
        {
            // Created lazily, so the getter returns an empty list rather than null unless null was
            // assigned through the setter.
            if (_buffList == null)
            {
                _buffList = new List<Net.Model.t_buff_templete>();
            }
            return _buffList;
        }
        set { _buffList = value; }
    }
}
public class PropertyStateInfo
{
    public PropertyStateChange State { get; set; }
    public string Content { get; set; }
}
