// Stand-in for NGUI's UIDragDropItem and UIDragDropRoot: an item that is dragged (a copy of it when
// cloneOnDrag), moved under the drag root while dragged, and released over a surface, which calls
// OnDragDropRelease(surface). UIDrag.Drag plays the drag as a touch would: start on the item,
// release over the surface.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    /// <summary>Drag a copy and leave the original where it is.</summary>
    public bool cloneOnDrag;

    protected Transform mTrans;
    protected Transform mParent;
    protected UIGrid mGrid;

    /// <summary>Starts a drag on this item; returns the item that is dragged (the copy when cloneOnDrag).</summary>
    internal UIDragDropItem BeginDrag()
    {
        if (!cloneOnDrag)
        {
            mTrans = transform;
            OnDragDropStart();
            return this;
        }
        GameObject clone = (GameObject)Object.Instantiate(gameObject);
        clone.transform.parent = transform.parent;
        clone.transform.localPosition = transform.localPosition;
        clone.transform.localRotation = transform.localRotation;
        clone.transform.localScale = transform.localScale;
        UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
        item.mTrans = clone.transform;
        item.OnDragDropStart();
        return item;
    }

    /// <summary>Ends the drag over the surface (null when released over nothing).</summary>
    internal void EndDrag(GameObject surface)
    {
        OnDragDropRelease(surface);
    }

    protected virtual void OnDragDropStart()
    {
        mParent = mTrans.parent;
        mGrid = mParent != null ? mParent.GetComponentInParent<UIGrid>() : null;
        if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (cloneOnDrag)
        {
            Object.Destroy(gameObject);
            return;
        }
        mTrans.parent = mParent;
        if (mGrid != null) mGrid.repositionNow = true;
    }
}

/// <summary>The object dragged items are moved under while they are dragged (the last enabled root).</summary>
public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    private void OnEnable()
    {
        root = transform;
    }

    private void OnDisable()
    {
        if (root == transform) root = null;
    }
}

/// <summary>Not an NGUI type: the drag helper of the stand-in, as UIClick is for clicks.</summary>
public static class UIDrag
{
    public static void Drag(GameObject item, GameObject surface)
    {
        UIDragDropItem dragItem = item.GetComponent<UIDragDropItem>();
        dragItem.BeginDrag().EndDrag(surface);
    }
}
