/*
 * Finds the top notice bar's text label once, clears it and hides the bar, so it starts empty and
 * out of sight.
 */
using UnityEngine;

/// <summary>
/// 界面顶部的系统公告栏
/// </summary>
public class SystemNoticeController : MonoBehaviour
{
    #region field attribute

    private UILabel _lblNotice;

    #endregion

    #region method

    /// <summary>
    /// 找到公告文字，没有公告时隐藏
    /// </summary>
    public void Init()
    {
        _lblNotice = transform.Find("LabelNotice").GetComponent<UILabel>();
        _lblNotice.text = string.Empty;
        gameObject.SetActive(false);
    }

    #endregion
}
