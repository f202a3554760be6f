/*
 * A MonoBehaviour that keeps one ObjectPool per resource name and ticks every pool from
 * LateUpdate. On the first request for a name, it resolves the name to a resource ID and registers
 * a new pool. It then marks that pack in the cached local list as used by a pool and borrows once
 * the pool has initialised. GiveBackObj looks for the pool that manages the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池管理：每个资源一个 ObjectPool，池中对象放在本节点下
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 资源名 → 对象池
    /// </summary>
    private readonly Dictionary<string, ObjectPool> _objectPoolDic = new Dictionary<string, ObjectPool>();

    #endregion

    #region unity

    private void LateUpdate()
    {
        foreach (ObjectPool pool in _objectPoolDic.Values)
        {
            pool.LateUpdatePool();
        }
    }

    #endregion

    #region method

    /// <summary>
    /// 从资源名对应的对象池借出一个对象，第一次使用时建池；对象用 GiveBackObj 归还
    /// </summary>
    public void TakeObjByResName(string resName, Action<GameObject> onComplate)
    {
        ObjectPool pool;
        if (_objectPoolDic.TryGetValue(resName, out pool))
        {
            pool.BorrowObj(onComplate);
            return;
        }

        GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResourceID(resName, (isSuccess, resourceID) =>
        {
            if (!isSuccess)
            {
                // No pool is created and onComplate is never called.
                Logger.LogError("TakeObjByResName,没找到资源:" + resName);
                return;
            }

            pool = new ObjectPool();
            // Registered before InitPoolWithResourceID completes; a later request for this name
            // goes straight to BorrowObj on this pool.
            _objectPoolDic[resName] = pool;
            GameSystem.Instance.ResourseManager.LoadLocalResourceList((isLoadSuccess, errorText, resourseItemInfoList) =>
            {
                // Sets the flag on the shared cached instance, so IsCanUnload on that pack returns
                // false from then on.
                resourseItemInfoList.Find(p => p.ResourceID == resourceID).IsInObjectPool = true;
            });
            pool.InitPoolWithResourceID(resourceID, (isInitSuccess) =>
            {
                if (isInitSuccess)
                {
                    // If initialisation fails, onComplate is not called.
                    pool.BorrowObj(onComplate);
                }
            });
        });
    }

    /// <summary>
    /// 归还借出的对象
    /// </summary>
    public void GiveBackObj(GameObject obj)
    {
        foreach (ObjectPool pool in _objectPoolDic.Values)
        {
            // An object that no pool manages is ignored.
            if (pool.IsManagedObject(obj))
            {
                pool.GiveBackObj(obj);
                return;
            }
        }
    }

    #endregion
}
