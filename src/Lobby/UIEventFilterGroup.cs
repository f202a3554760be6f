/*
 * Debounces NGUI button clicks. Every enabled filter sits in one static list. A click disables the
 * UIButton component on this object and on each other enabled filter with the same non-zero group.
 * A coroutine on each filter then turns its button back on after the interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件过滤器：按钮点击后在最小间隔内不再响应；Group 相同（不为 0）的按钮一起不响应
/// </summary>
public class UIEventFilterGroup : MonoBehaviour
{
    #region field attribute

    private static readonly List<UIEventFilterGroup> _filterGroupList = new List<UIEventFilterGroup>();

    private int _group;
    private float _eventMinIntervalSecconds = 1f;
    private UIButton _button;

    /// <summary>
    /// 组号，0 为不分组
    /// </summary>
    public int Group
    {
        get { return _group; }
        set { _group = value; }
    }

    #endregion

    #region unity

    private void OnEnable()
    {
        _filterGroupList.Add(this);
    }

    private void OnDisable()
    {
        _filterGroupList.Remove(this);
        // Deactivating the object stops its coroutines, so without this call the button could stay
        // disabled.
        endFilter();
    }

    private void OnClick()
    {
        foreach (UIEventFilterGroup filter in _filterGroupList.ToArray())
        {
            // Example: three buttons in group 2, and a click on one blocks all three for one
            // second. Group 0 blocks only the clicked button.
            if (filter == this || (_group != 0 && filter._group == _group))
            {
                filter.StartCoroutine(filter.beginFilter());
            }
        }
    }

    #endregion

    #region method

    /// <summary>
    /// Only whole seconds can be set here; the default is 1.
    /// </summary>
    public void SetEventMinIntervalSecconds(int seconds)
    {
        _eventMinIntervalSecconds = seconds;
    }

    /// <summary>
    /// 间隔内关掉按钮（不改按钮自己的 isEnabled 状态）
    /// </summary>
    private IEnumerator beginFilter()
    {
        _button = GetComponent<UIButton>();
        if (_button != null)
        {
            _button.enabled = false;
        }
        yield return new WaitForSeconds(_eventMinIntervalSecconds);
        endFilter();
    }

    private void endFilter()
    {
        if (_button != null)
        {
            _button.enabled = true;
            // Clearing the reference makes a second call do nothing.
            _button = null;
        }
    }

    #endregion
}
