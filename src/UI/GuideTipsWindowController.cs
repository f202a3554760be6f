/*
 * Caches the CursorLockController on the child CursorLock in Awake and exposes it; before Awake
 * runs the property is null.
 */
using UnityEngine;

/// <summary>
/// 新手引导的提示界面，带锁定输入的遮罩
/// </summary>
public class GuideTipsWindowController : MonoBehaviour
{
    #region field attribute

    private CursorLockController _cursorLockController;

    public CursorLockController CursorLockController
    {
        get { return _cursorLockController; }
    }

    #endregion

    #region unity

    private void Awake()
    {
        // A missing CursorLock child throws here.
        _cursorLockController = transform.Find("CursorLock").GetComponent<CursorLockController>();
    }

    #endregion
}
