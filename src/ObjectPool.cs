/*
 * Keeps a list of inactive instances of one resource, parked under the ObjectPoolManager
 * transform, and hands them out. InitPoolWithResourceID must run first: it sets ResourceID and
 * instantiates copies until MinCount items are in state 已出生. TakeObj removes an item from the
 * list, while BorrowObj keeps it listed so GiveBackObj can reset it to 已出生. LateUpdatePool, called
 * repeatedly, tops the idle count up one asynchronous load at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    public string ResourceID;
    /// <summary>
    /// Refilling in LateUpdatePool stops once this many items are in state 已出生.
    /// </summary>
    public int MaxCount = 8;
    /// <summary>
    /// Refilling starts when the idle count drops to this value or below; InitPoolWithResourceID
    /// fills up to it.
    /// </summary>
    public int MinCount = 4;
    public float FillPoolTimeSeccondsInterval = .3F;

    List<ObjectPoolItem> _objectPoolItemList = new List<ObjectPoolItem>();
    DateTime _lastUpdateTime = DateTime.Now;

    /// <summary>
    /// Stays true from the moment the idle count reaches MinCount until it climbs back to MaxCount,
    /// giving refilling hysteresis between the two limits.
    /// </summary>
    bool _isUpdateing;
    /// <summary>
    /// Set while a createPoolItem load is in flight; LateUpdatePool starts no load of its own while
    /// it is set.
    /// </summary>
    bool _isLoadingRes;


    public void LateUpdatePool()
    {
        // Throttles work to one pass per interval; _lastUpdateTime only advances while refilling,
        // so outside refilling this check passes on every call.
        if ((DateTime.Now - _lastUpdateTime).TotalSeconds <
            FillPoolTimeSeccondsInterval) return;
        var count =
            _objectPoolItemList.CountEx(
                p => p.ObjectPoolState == ObjectPoolState.已出生);
        if (!_isUpdateing && count <= MinCount)
        {
            _isUpdateing = true;
        }
        if (_isUpdateing)
        {
            // With the defaults, 4 idle items start refilling, and each pass at least 0.3 s apart
            // can start one load, so after four completed loads the count reaches 8 and refilling
            // stops.
            if (count < MaxCount)
            {
                if (!_isLoadingRes)
                {
                    createPoolItem(null);
                }
            }
            else
            {
                _isUpdateing = false;
            }
            _lastUpdateTime = DateTime.Now;
        }
    }

    public void TakeObj(Action<GameObject> onComplate)
    {
        var poolItem =
            _objectPoolItemList.Find(p => p.ObjectPoolState == ObjectPoolState.已出生);
        // With no idle item, one copy is loaded and the take is retried from the load callback;
        // this path starts a load even if _isLoadingRes is set.
        if (poolItem == null)
        {
            // If the load fails, nothing is taken and onComplate is not called.
            createPoolItem(()=>takeObj(onComplate));
            return;
        }
        takeObj(onComplate);
    }
    
    void takeObj(Action<GameObject> onComplate)
    {
        var poolItem =
            _objectPoolItemList.Find(p => p.ObjectPoolState == ObjectPoolState.已出生);
        poolItem.ObjectPoolState = ObjectPoolState.已送出;
        var obj = poolItem.GameObject;
        // Once removed, the pool forgets the object: GiveBackObj and IsManagedObject no longer
        // recognise it.
        _objectPoolItemList.Remove(poolItem);
        onComplate(obj);
    }

    public void BorrowObj(Action<GameObject> onComplate)
    {
        var poolItem =
           _objectPoolItemList.Find(p => p.ObjectPoolState == ObjectPoolState.已出生);
        if (poolItem == null)
        {
            createPoolItem(()=>
                {
                    poolItem =
           _objectPoolItemList.Find(p => p.ObjectPoolState == ObjectPoolState.已出生);
            // Borrowed items stay in the list, so GiveBackObj can later find them by GameObject.
            poolItem.ObjectPoolState = ObjectPoolState.已借出;
            onComplate.Execute(poolItem.GameObject);
                });
            return;
        }
        poolItem =
          _objectPoolItemList.Find(p => p.ObjectPoolState == ObjectPoolState.已出生);
        poolItem.ObjectPoolState = ObjectPoolState.已借出;
        onComplate.Execute(poolItem.GameObject);
    }

    /// <summary>
    /// Puts a borrowed object back in the state fillPool produces; objects not in the list,
    /// including those given out by TakeObj, are ignored.
    /// </summary>
    public void GiveBackObj(GameObject obj)
    {
        if (obj != null)
        {
            var poolItem =
                _objectPoolItemList.Find(p => p.GameObject == obj);
            if (poolItem != null)
            {
                poolItem.GameObject.transform.parent =
                    GameSystem.Instance.ObjectPoolManager.transform;
                poolItem.GameObject.SetActive(false);
                //初始化位置,旋转同缩放
                poolItem.GameObject.transform.localPosition = Vector3.zero;
                poolItem.GameObject.transform.localRotation =
                    Quaternion.identity;
                poolItem.GameObject.transform.localScale = Vector3.one;
                poolItem.ObjectPoolState = ObjectPoolState.已出生;
            }
        }
    }

    /// <summary>
    /// Linear scan by reference; true for idle and borrowed items, false for null or for objects
    /// given out by TakeObj.
    /// </summary>
    public bool IsManagedObject(GameObject obj)
    {
        var res = false;
        if (obj != null)
        {
            for (var i = 0; i < _objectPoolItemList.Count; i++)
            {
                var objectPoolItem = _objectPoolItemList[i];
                if (objectPoolItem.GameObject == obj)
                {
                    res = true;
                    break;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Loads ResourceID and adds one idle copy on success, calling onComplate only after that copy
    /// is listed; on failure only an error is logged.
    /// </summary>
    void createPoolItem(Action onComplate)
    {
        _isLoadingRes = true;
        GameSystem.Instance.ResourseManager.WWWResourceManager.
            LoadResourceByID(ResourceID,
                             null,
                             (isSuc, obj) =>
                                 {
                                     _isLoadingRes = false;
                                     if (isSuc)
                                     {
                                         fillPool(obj);
                                         onComplate.Execute();
                                     }
                                     else
                                     {
                                         Logger.LogError("InitPoolWithResourceID faild,resID:" + ResourceID);
                                     }
                                 }, true);
    }

    void killPoolItem()
    {
        var doDestroy =
            _objectPoolItemList.Find(p => p.ObjectPoolState == ObjectPoolState.已出生);
        if (doDestroy != null)
        {
            doDestroy.Destroy();
            _objectPoolItemList.Remove(doDestroy);
        }
    }

    public void InitPoolWithResourceID(string resourceID,
                                       Action<bool> onComplate = null)
    {
        ResourceID = resourceID;

        GameSystem.Instance.ResourseManager.WWWResourceManager.
            LoadResourceByID(resourceID,
                             null,
                             (isSuc, obj) =>
                                 {
                                     if (isSuc)
                                     {
                                         var count =
                                             _objectPoolItemList.
                                                  CountEx(
                                                      p =>
                                                      p.ObjectPoolState ==
                                                      ObjectPoolState.已出生);
                                         // One loaded asset is instantiated repeatedly: with
                                         // MinCount 4 and an empty pool four copies are added,
                                         // while a pool already holding 5 idle items gets none.
                                         while (count < MinCount)
                                         {
                                             fillPool(obj);
                                             count =
                                                 _objectPoolItemList.
                                                      CountEx(
                                                          p =>
                                                          p.ObjectPoolState ==
                                                          ObjectPoolState.已出生);
                                         }
                                         onComplate.Execute(true);
                                     }
                                     else
                                     {
                                         Logger.LogError("InitPoolWithResourceID faild,resID:" + resourceID);
                                         onComplate.Execute(false);
                                     }
                                 }, true);
    }

    /// <summary>
    /// Instantiates the asset, hides it and parks it under the ObjectPoolManager with zeroed local
    /// position, identity rotation and unit scale before listing it as 已出生.
    /// </summary>
    void fillPool(UnityEngine.Object assetObj)
    {
        var poolItem = new ObjectPoolItem();
        poolItem.ObjectPoolState = ObjectPoolState.已出生;

        var obj = UnityEngine.Object.Instantiate(assetObj) as GameObject;
        obj.gameObject.SetActive(false);
        obj.transform.parent =
            GameSystem.Instance.ObjectPoolManager.transform;

        //初始化位置,旋转同缩放
        obj.gameObject.transform.localPosition = Vector3.zero;
        obj.gameObject.transform.localRotation = Quaternion.identity;
        obj.gameObject.transform.localScale = Vector3.one;

        poolItem.GameObject = obj;
        _objectPoolItemList.Add(poolItem);
    }

    public void Clear()
    {
        // Destroys every listed GameObject, borrowed ones included, then empties the list; objects
        // given out by TakeObj are not listed and survive.
        for (var i = _objectPoolItemList.Count - 1; i >= 0; i--)
        {
            _objectPoolItemList[i].Destroy();
        }
        _objectPoolItemList.Clear();
    }
}

public class ObjectPoolItem
{
    public GameObject GameObject;
    public ObjectPoolState ObjectPoolState;

    /// <summary>
    /// Destroys only the GameObject; removing the item from the list is left to the caller.
    /// </summary>
    public void Destroy()
    {
        UnityEngine.Object.Destroy(GameObject);
    }
}
