/*
 * Shows one shared tip popup. A caller assigns data, calls InitData to fill the name, level and
 * description labels, and calls SetTipsPosition to move the inner Window onto a target's world
 * position. Clicking the popup hides it again.
 */
using UnityEngine;

/// <summary>
/// 物品说明的弹出框：名字、等级和说明，显示在点击的物体旁；点击弹出框关闭
/// </summary>
public class ItemTipsController : MonoBehaviour
{
    #region field attribute

    private Transform _transWindow;
    private UILabel _lblName;
    private UILabel _lblLevel;
    private UILabel _lblDescription;

    /// <summary>
    /// 要显示的内容，InitData 时填入
    /// </summary>
    public ItemTipsData data;

    #endregion

    #region unity

    /// <summary>
    /// Labels are cached here and then the object hides itself. InitData works only after Awake has
    /// run, which is why callers call SetVisble(true) first.
    /// </summary>
    private void Awake()
    {
        _transWindow = transform.Find("Window");
        _lblName = _transWindow.Find("LblName").GetComponent<UILabel>();
        _lblLevel = _transWindow.Find("LblLevel").GetComponent<UILabel>();
        _lblDescription = _transWindow.Find("LblDescription").GetComponent<UILabel>();
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        SetVisble(false);
    }

    #endregion

    #region method

    public void SetVisble(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// 显示 data 的名字、等级和说明
    /// </summary>
    public void InitData()
    {
        _lblName.text = data.strName;
        _lblLevel.text = data.strLevel;
        _lblDescription.text = data.strDescription;
    }

    /// <summary>
    /// 弹出框放到目标物体的位置
    /// </summary>
    public void SetTipsPosition(Transform target)
    {
        // Only the inner Window moves; the root object stays where it is.
        _transWindow.position = target.position;
    }

    #endregion
}
