/*
 * Blocks clicks by showing a child named Mask: Awake hides it and LockInput shows it, and nothing
 * in this class hides it again.
 */
using UnityEngine;

/// <summary>
/// 锁定输入：显示挡住点击的遮罩
/// </summary>
public class CursorLockController : MonoBehaviour
{
    #region field attribute

    private GameObject _mask;

    #endregion

    #region unity

    private void Awake()
    {
        _mask = transform.Find("Mask").gameObject;
        _mask.SetActive(false);
    }

    #endregion

    #region method

    /// <summary>
    /// 锁定输入：显示遮罩（allowedObjects 是新手引导要玩家去点的对象，这里不记）
    /// </summary>
    public void LockInput(params GameObject[] allowedObjects)
    {
        _mask.SetActive(true);
    }

    #endregion
}
