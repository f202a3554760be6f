/*
 * Shows one fading hit indicator per attacker around the local player's view. Init hides the
 * AttackEffectItem template and must run first. AddAttackEffect replaces any indicator from the
 * same attacker with a fresh clone whose duration grows with the damage, and Update ticks each
 * indicator and removes it once its time reaches zero. Each indicator is turned toward its
 * attacker and moved and scaled by distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankAttackEffectController: MonoBehaviour {
	private const float AttackEffectMaxTime = 2.0f;

	private Transform _attactEffectItem;
	private List<AttackUIEffectItem> _attackEffectList = new List<AttackUIEffectItem>();

	private float _minAlphaPercent = 0.7f;

	public void Init() {
		transform.gameObject.SetActive(true);
		_attactEffectItem = transform.Find("AttackEffectItem");
		_attactEffectItem.gameObject.SetActive(false);
	}

	public void ClearAttackInfo() {
		foreach(var item in _attackEffectList) {
			item.Destroy();
		}

		_attackEffectList.Clear();
	}
	
	public void AddAttackEffect(long srcActorID, float hpDecreased) {
		// At most one indicator per attacker: an older one is destroyed first.
		var effectItem = _attackEffectList.Find(p => p.ActorID == srcActorID);
		if (effectItem != null) {
			effectItem.Destroy();
			_attackEffectList.Remove(effectItem);			
		}
		

		var item = Instantiate(_attactEffectItem.gameObject) as GameObject;
		item.gameObject.SetActive(true);

		item.transform.parent = transform;

		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;



		var newAttackEffect = item.transform.Find("AttackEffect");
		var attackEffectSprite = newAttackEffect.GetComponent<UITexture>();

		float percentValue = hpDecreased / GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.FighterStatus.UserPropsInfo.HPMax;
		percentValue = Mathf.Clamp(percentValue, 0, 1);

		// The lower bound is never below the value, so the result is 0.7 + 0.3 × fraction: 20
		// damage of 100 HP gives 0.76 and a 1.52 s fade.
		percentValue = Mathf.Clamp(percentValue, _minAlphaPercent + percentValue * (1 - _minAlphaPercent), 1);
		
		effectItem = AttackUIEffectItem.CreateAttackEffect(srcActorID, percentValue * AttackEffectMaxTime);
		_attackEffectList.Add(effectItem);

		effectItem.AttackEffectSprite = attackEffectSprite;
		effectItem.AttackEffectSprite.transform.eulerAngles = new Vector3(0, 0, 270);

		Vector3 itemPos = Vector3.zero;
		// UpdateEffect overwrites this height whenever the battle and attacker are available.
		itemPos.y = 115;
		effectItem.AttackEffectSprite.transform.localPosition = itemPos;


		effectItem.UpdateEffect();
	}

	void Update() {
		updateAttackEffect();
	}

	void updateAttackEffect() {
		// Runs backwards so removing an item does not skip the next one.
		for(int index = _attackEffectList.Count - 1; index >= 0; index--) {
			var effectItem = _attackEffectList[index];
			effectItem.Update();

			// The time is clamped to exactly 0 one frame after it goes negative, which is what
			// this test waits for.
			if (effectItem.RemainEffectTime == 0f) {
				effectItem.Destroy();
				_attackEffectList.Remove(effectItem);				
			}
		}
	}


	public class AttackUIEffectItem {
		private long _actorID;
		private UserBattleBaseInfo _attackUser;
		private float _remainEffectTime;
		private UITexture _attackEffectSprite;

		//最少显示时间
		private float _effectMinTime = 1f;

		private AttackUIEffectItem() {}

		public static AttackUIEffectItem CreateAttackEffect(long actorID, float remainEffectTime) {
			return new AttackUIEffectItem() {
				_remainEffectTime = remainEffectTime,
				_actorID = actorID,
				_attackUser =   GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(actorID)
			};
		}

		public long ActorID{ get{ return _actorID;}}
		public UserBattleBaseInfo AttackUser { get { return _attackUser; } }
		public float RemainEffectTime {get{ return _remainEffectTime;}}
		public UITexture AttackEffectSprite {get{ return _attackEffectSprite;} set {_attackEffectSprite = value;}}

		public void Update() {
			if (_effectMinTime > 0f) {
				_effectMinTime -= Time.deltaTime;
			}

			if (_effectMinTime < 0f) {
				_effectMinTime = 0f;
			}

			// Fading starts only after the first second, so a 1.52 s effect stays visible for
			// about 2.52 s.
			if (_effectMinTime == 0f) {
				if (_remainEffectTime < 0) {
					_remainEffectTime = 0;
				} else {
					_remainEffectTime -= Time.deltaTime;
				}
			}

			UpdateEffect();
		}

		public void Destroy() {
			// The sprite's parent is the cloned item, so this removes the whole indicator.
			GameObject.Destroy(AttackEffectSprite.transform.parent.gameObject);
		}

		public void UpdateEffect()
		{
			var color = AttackEffectSprite.color;
			// Alpha starts at the clamped damage value, since the remaining time began as that
			// value times the 2 s maximum.
			float colorAlphaValue = RemainEffectTime / AttackEffectMaxTime;
			colorAlphaValue = Mathf.Clamp(colorAlphaValue, 0f, 1);
			color.a = colorAlphaValue;

			AttackEffectSprite.color = color;

			if (GameSystem.Instance.CurGameLevelInfo.BattleController != null
				&& GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController != null
				&& AttackUser) {
				
				//当前用户的屏幕朝向
				Vector3 curCamForwardFlat = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.CamController.transform.forward.normalized;
				// Moves z into y and drops z, mapping the ground plane onto screen XY; the
				// original height is discarded.
				curCamForwardFlat.y = curCamForwardFlat.z;
				curCamForwardFlat.z = 0;
				
				//当前用户到攻击用户的方向
				Vector3 curPlayerToAttackUserForward = (AttackUser.PlayerContainer.position - GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.PlayerContainer.position).normalized;
				curPlayerToAttackUserForward.y = curPlayerToAttackUserForward.z;
				curPlayerToAttackUserForward.z = 0;
				
				//根据当前攻击坐标位置调整方向和偏移
				var newRotation = Quaternion.FromToRotation(curCamForwardFlat, curPlayerToAttackUserForward);
				AttackEffectSprite.transform.parent.rotation = newRotation;
				
				var pos = AttackEffectSprite.transform.localPosition;
				float distance = Vector3.Distance(GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.PlayerContainer.position, AttackUser.PlayerContainer.position);
				distance = Mathf.Clamp(distance, 10, 50);
				float distancePercent = distance / 50;
				// Distance clamped to 10–50 gives a fraction of 0.2–1, so the sprite sits 30 to
				// 150 units out: 25 units gives 75.
				pos.y = 150 * Mathf.Clamp(distancePercent, 0.2f, 2);
				AttackEffectSprite.transform.localPosition = pos;
				
				
				float scale = 1 - distancePercent;
				// One minus the fraction is at most 0.8, so scale runs from 0.8 at 10 units down
				// to the 0.7 floor from 15 units on.
				scale = Mathf.Clamp(scale, 0.7f, 1.3f);
				AttackEffectSprite.transform.localScale = Vector3.one * scale;
			}
		}
	}
}
