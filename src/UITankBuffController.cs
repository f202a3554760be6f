/*
 * Shows a battle tank's active buffs as rows in a grid and keeps TankBuffItemList in step with the
 * rows on screen. Init must run first to cache the grid. BeginShowBuff adds rows and OnUpdate
 * ticks each row's countdown. Rows leave through RemoveBuff, OnDead or OnBuffTimeEnd, and each of
 * those destroys the object, drops it from the list and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using Net.Model;
using System.Linq;

public class UITankBuffController : MonoBehaviour
{
	List<UITankBuffItemController> _tankBuffItemList;
	/// <summary>
	/// Created on first access, so the list is never null, even before Init.
	/// </summary>
	public List<UITankBuffItemController> TankBuffItemList
	{
		get
		{
			if(_tankBuffItemList == null)
			{
				_tankBuffItemList = new List<UITankBuffItemController>();
			}
			return _tankBuffItemList;
		}
	}

	UIGrid _gridUIBuffItemList;

	public void Init()
	{
		_gridUIBuffItemList = transform.Find("Grid").GetComponent<UIGrid>();
	}

	public void OnDead()
	{
		var targetBuffs = TankBuffItemList.Select<UITankBuffItemController,int>(p =>
		                                                                 {
			return p.BuffTemplate.id;
		}).ToList();
		
		RemoveBuff(targetBuffs);
	}

	public void OnUpdate()
	{
		// Walks backwards because an item's OnUpdate can call OnBuffTimeEnd, which removes that
		// item from this list mid-loop.
		for(var i = TankBuffItemList.Count - 1; i >= 0; i--)
		{
			TankBuffItemList[i].OnUpdate();
		}
	}

	public void BeginShowBuff(long buffSourceUID, int buffTemplateID, System.DateTime buffEndTime)
	{
		var findbuff = GameSystem.Instance.ResourseManager.BaseData.t_buff_templete_List.Find(p =>
		                                                                                           {
			return p.id == buffTemplateID;
		});
		
		// Only templates with keep_type 2 get a row; other buffs are ignored here.
		if(findbuff.keep_type == 2)
		{
			// Matches on source UID first; the found row is replaced only if it also has the same
			// template, e.g. source 5 sending template 12 again.
			var uiBuffController = TankBuffItemList.Find(p =>
			                                                                                              {
				return p.BuffSourceUID == buffSourceUID;
			});
			
			//如果存在，销毁存在的buff
			if(uiBuffController != null && uiBuffController.BuffTemplate.id == buffTemplateID)
			{
				GameObject.Destroy(uiBuffController.gameObject);
				TankBuffItemList.Remove(uiBuffController);
			}
			
			var itemPrefab = _gridUIBuffItemList.transform.GetGameParam("BattleBuffListItem");
			
			GameObject itemObj = Instantiate(itemPrefab) as GameObject;
			itemObj.gameObject.SetActive(true);
			itemObj.transform.parent = _gridUIBuffItemList.transform;
			itemObj.transform.localScale = Vector3.one;
			itemObj.transform.localRotation = Quaternion.identity;
			var buffItemController = itemObj.AddComponent<UITankBuffItemController>();
			buffItemController.BeginShowBuff(buffSourceUID, buffTemplateID, buffEndTime);
			
			TankBuffItemList.Add(buffItemController);
			
			_gridUIBuffItemList.BeginReposition();
		}
	}
	
	public void RemoveBuff(List<int> buffIDList)
	{
		foreach (var buffID in buffIDList)
		{
			// Removes only the first row per id; an id listed twice removes two rows, which is how
			// OnDead clears duplicates.
			var uiBuffController = TankBuffItemList.Find(p =>
			{
				return p.BuffTemplate.id == buffID;
			});
			
			//如果存在，销毁存在的buff
			if(uiBuffController != null)
			{
				GameObject.Destroy(uiBuffController.gameObject);
				TankBuffItemList.Remove(uiBuffController);
				_gridUIBuffItemList.BeginReposition();
			}
		}
	}

	public void OnBuffTimeEnd(UITankBuffItemController buffItem)
	{
		if(TankBuffItemList.Contains(buffItem))
		{
			GameObject.Destroy(buffItem.gameObject);
			TankBuffItemList.Remove(buffItem);
			
			_gridUIBuffItemList.BeginReposition();
		}
	}
}
