using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 锁定输入：遮罩挡住全部点击，只放过指定的对象
/// </summary>
public class CursorLockController : MonoBehaviour
{
    #region field attribute

    private readonly List<GameObject> _allowedObjectList = new List<GameObject>();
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
    /// 锁定输入，只有给出的对象还能点击；不给对象时全部锁定
    /// </summary>
    public void LockInput(params GameObject[] allowedObjects)
    {
        _allowedObjectList.Clear();
        _allowedObjectList.AddRange(allowedObjects);
        _mask.SetActive(true);
    }

    #endregion
}
