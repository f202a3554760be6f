/*
 * Shows one row per matched user while the battle loads. When loading begins it builds the rows,
 * stores each row's progress label keyed by user ID, and then rewrites every label each frame from
 * the LoadingProgress of the same TeamMatchedUserItem objects. Whatever code updates those objects
 * therefore drives the display. EndLoading only hides the object, which also stops the per-frame
 * refresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战场加载界面：对战名单上每名玩家的名字和加载进度
/// </summary>
public class UIBattleLoadingController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// Starts empty, so an Update before BeginLoading changes nothing.
    /// </summary>
    private List<TeamMatchedUserItem> _teamMatchedUserItemList = new List<TeamMatchedUserItem>();
    /// <summary>
    /// Keyed by UserID. A duplicate ID in the list overwrites the earlier entry, and the first of
    /// those rows then never gets updated.
    /// </summary>
    private readonly Dictionary<long, UILabel> _progressLabelDic = new Dictionary<long, UILabel>();

    /// <summary>
    /// 正在加载的对战名单
    /// </summary>
    public List<TeamMatchedUserItem> TeamMatchedUserItemList
    {
        get { return _teamMatchedUserItemList; }
    }

    #endregion

    #region method

    /// <summary>
    /// 显示加载界面，每名玩家一行
    /// </summary>
    public void BeginLoading(List<TeamMatchedUserItem> teamMatchedUserItemList)
    {
        // The caller's list reference is kept, not copied, so later progress changes to its items
        // appear on screen.
        _teamMatchedUserItemList = teamMatchedUserItemList;
        gameObject.SetActive(true);

        UIGrid gridPlayer = transform.Find("Grid").GetComponent<UIGrid>();
        // Rows from a previous load are removed, and the label map is cleared to match, so stale
        // labels are not updated.
        gridPlayer.ClearChilddren();
        _progressLabelDic.Clear();
        Object itemPrefab = gridPlayer.transform.GetGameParam("BattleLoadingPlayerItem");
        foreach (TeamMatchedUserItem matchedUser in teamMatchedUserItemList)
        {
            GameObject itemObj = (GameObject)Instantiate(itemPrefab);
            itemObj.transform.parent = gridPlayer.transform;
            // Setting the parent keeps world scale, so the local scale is reset to 1 to match the
            // grid.
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.Find("LabelName").GetComponent<UILabel>().text = matchedUser.UserNickName;
            _progressLabelDic[matchedUser.UserID] = itemObj.transform.Find("LabelProgress").GetComponent<UILabel>();
        }
        gridPlayer.BeginReposition();
        // Fills the labels right away instead of waiting for the next Update.
        updateProgress();
    }

    /// <summary>
    /// 关闭加载界面
    /// </summary>
    public void EndLoading()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity calls Update only while the object is active, that is, between BeginLoading and
    /// EndLoading.
    /// </summary>
    private void Update()
    {
        updateProgress();
    }

    private void updateProgress()
    {
        foreach (TeamMatchedUserItem matchedUser in _teamMatchedUserItemList)
        {
            UILabel lblProgress;
            if (_progressLabelDic.TryGetValue(matchedUser.UserID, out lblProgress))
            {
                // A LoadingProgress of 45 shows as "45%".
                lblProgress.text = matchedUser.LoadingProgress + "%";
            }
        }
    }

    #endregion
}
