/*
 * Collects buff descriptions for a panel that hides itself at Start and turns itself on when
 * FillBuffDescription adds an entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffListController : MonoBehaviour
{
    private UIGrid _buffItemGrid;



    private List<BuffDescriptionInfo> _listBuffDescriptionInfo;

    public UIGrid BuffItemGrid
    {
        get
        {
            // The child named Grid is looked up on first access and cached; the child must exist.
            if (_buffItemGrid == null)
            {
                _buffItemGrid = transform.Find("Grid").GetComponent<UIGrid>();
            }
            return _buffItemGrid;
        }
    }

    public List<BuffDescriptionInfo> ListBuffDescriptionInfo
    {
        get
        {
            // Created on first access, so callers never get null.
            if (_listBuffDescriptionInfo == null)
            {
                _listBuffDescriptionInfo = new List<BuffDescriptionInfo>();
            }
            return _listBuffDescriptionInfo;
        }
    }

    void Start()
    {
        this.gameObject.SetActive(false);
    }

    public void FillBuffDescription(BuffDescriptionInfo buffList)
    {
        // Activates only when the object is reported inactive, so repeated calls just append.
        if (!this.gameObject.IsActive())
        {
            this.gameObject.SetActive(true);
        }

        // Entries are never checked for duplicates or removed, so the list only grows.
        ListBuffDescriptionInfo.Add(buffList);
    }

    void Update()
    {
       
    }
}



/// <summary>
/// Buff描述信息
/// </summary>
public class BuffDescriptionInfo
{
    public string BuffDescription;             //Buff描述
    public int BuffTime;                       //Buff维持时间
}
