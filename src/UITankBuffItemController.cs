/*
 * Drives one buff row: fills its label from the buff template's description and counts down to the
 * end time on the synced server clock, then hands itself back to the battle hub's
 * UITankBuffController for removal.
 */
using UnityEngine;
using System;
using Net.Model;

public class UITankBuffItemController : MonoBehaviour
{
	public t_buff_templete BuffTemplate;
	public long BuffSourceUID;

	DateTime _buffEndTime;
	UILabel _lblBuffText;


	bool _isBuffEnd = false;

	int _lastRemainSecconds;

	public void BeginShowBuff(long buffSourceUID, int buffTemplateID, DateTime buffEndTime)
	{
		BuffSourceUID = buffSourceUID;
		_lblBuffText = GetComponent<UILabel>();
		
		BuffTemplate = GameSystem.Instance.ResourseManager.BaseData.t_buff_templete_List.Find((p) =>
		                                                                                           {
			return p.id == buffTemplateID;
		});
		
		_buffEndTime = buffEndTime;
		// Adds 1 after truncating, so 2.4 s left shows 3 and the last value shown is 1, never 0.
		_lastRemainSecconds =  (int)(_buffEndTime - GameSystem.Instance.SyncTimeManager.ServerTimeNow).TotalSeconds + 1;
		updateRemainTimeText(_lastRemainSecconds);
	}

	void updateRemainTimeText(int remainSecconds)
	{
		// Each '#' in the translated text becomes the seconds, wrapped in NGUI red color tags.
		string dis = Extensions.Translate(BuffTemplate.discription).
			Replace("#", "[FF0000]" + remainSecconds + "[-]");
		
		_lblBuffText.text = dis;
	}

	public virtual void OnUpdate()
	{
		if(!_isBuffEnd)
		{
			if(_buffEndTime > GameSystem.Instance.SyncTimeManager.ServerTimeNow)
			{
				int remainSecconds = (int)(_buffEndTime - GameSystem.Instance.SyncTimeManager.ServerTimeNow).TotalSeconds + 1;
				
				if(!string.IsNullOrEmpty(BuffTemplate.discription))
				{
					if(remainSecconds != _lastRemainSecconds)
					{
						updateRemainTimeText(remainSecconds);
						_lastRemainSecconds = remainSecconds;
					}
				}
				else
				{
					_lblBuffText.text = string.Empty;
				}
			}
			else
			{
				// Set before notifying, so later frames don't report the end again while the
				// destroy is pending.
				_isBuffEnd = true;
			
				GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UITankBuffController.OnBuffTimeEnd(this);
			
				this.gameObject.SetActive(false);
			}
		}
	}
}
