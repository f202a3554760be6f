// Stand-in for NGUI's layout: UIGrid and UITable order their children (by name, or by
// onCustomSort) and lay them out in cells; BetterList; UIScrollView.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T> : List<T>
{

    public void Release()
    {
        Clear();
    }
}

/// <summary>Not an NGUI type: the children a grid or table lays out, in their order.</summary>
internal static class LayoutChildren
{
    internal static void Collect(List<Transform> list, Transform parent, bool hideInactive, bool alphabetic, Comparison<Transform> custom)
    {
        foreach (Transform child in parent)
        {
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        // NGUI's alphabetic sort uses string.Compare, but this stub compares names ordinally; its
        // Horizontal and Vertical sortings keep the found order instead of sorting by position.
        if (alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (custom != null) list.Sort(custom);
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow;
    public Comparison<Transform> onCustomSort;

    public BetterList<Transform> GetChildList()
    {
        var list = new BetterList<Transform>();
        LayoutChildren.Collect(list, transform, hideInactive, sorting == Sorting.Alphabetic, sorting == Sorting.Custom ? onCustomSort : null);
        return list;
    }

    /// <summary>Orders the children as the sorting says and places each in its cell.</summary>
    public virtual void Reposition()
    {
        repositionNow = false;
        BetterList<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetSiblingIndex(i);
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int cell = maxPerLine > 0 ? i % maxPerLine : i;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cell * cellWidth, -line * cellHeight, 0f)
                : new Vector3(line * cellWidth, -cell * cellHeight, 0f);
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }
}

public class UITable : MonoBehaviour
{
    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom
    }

    public int columns;
    public Vector2 padding = Vector2.zero;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public bool repositionNow;
    public Comparison<Transform> onCustomSort;
    public float cellHeight = 100f;

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        LayoutChildren.Collect(list, transform, hideInactive, sorting == Sorting.Alphabetic, sorting == Sorting.Custom ? onCustomSort : null);
        return list;
    }

    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetSiblingIndex(i);
            int row = columns > 0 ? i / columns : i;
            int col = columns > 0 ? i % columns : 0;
            // NGUI's UITable sizes each cell from its child's bounds, but this stub makes every
            // cell cellHeight wide and high.
            list[i].localPosition = new Vector3(col * (cellHeight + padding.x), -row * (cellHeight + padding.y), 0f);
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
        // NGUI moves the content to its reset spot by its bounds, but this stub only zeroes the
        // local position.
        transform.localPosition = Vector3.zero;
    }
}
