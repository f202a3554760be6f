/*
 * Builds and runs the in-battle HUD for the local player. Init has to run first: it registers this
 * component on the current level info, finds child UI nodes by path, adds and initialises the
 * sub-controllers, picks an awards window and record window pair for the match mode, and sets up
 * newbie-guide mode. After that, game-flow and network code call the public methods to update the
 * name, ladder icons, HP bar, floating HP numbers, kill counts, relive timer, exit flow and which
 * battle controls are visible. The HP bar's state is shared by UpdateBattlePlayerHPInfo, a
 * lazy-bar drain coroutine and a repeating blink invoke. Floating HP messages go through a queue
 * and are shown one after another.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net.Model;
public class GameBattleHubController : MonoBehaviour {
	private Camera _cameraGameBattleHub;

	private UITankSkillController _uiTankSkillController;

	private UIDaojvController      _UIDaojvController;
	private Transform               _minimapUI;
	private Transform               _otherBloodUI;
	private Transform               _awardsWindowUI;
	private IBattleModelAwards      _awardsWindowController;
	private BaseRecord              _recordWindow;
	public  UIButton                ViewingRankBtn;
	private UILabel                 _lblReliveRemainTime;

	private UITankBuffController    _UITankBuffController;

	private TankMoveController      _tankMoveController;
	private TankAttackEffectController _tankAttackEffectController;
	private TankAimController       _tankAimController;
	private ShowMessageController   _showMessageController;
	private PartnerCommandController _partnerCommandController;
	private MinimapController       _minimapController;
	private BattleBloodController   _bloodController;
	private N2OController           _n2oController;
	private KillController          _killController;
	private BuffListController      _buffListController;
	private BattleStatsUIController _battleStatsUIController;
	private UIButton                _btnExit;
	private UILabel                 _lblPlayerName;
	private UILabel                 _lblTankName;
	private UILabel                 _lblBloodState;
	private UILabel                 _lblPlatform;
	private UITexture               _textNationalFlag;
	private UIProgressBar 			_pbblood;
	private UIProgressBar 			_pbbloodLazy;
	private UISprite      			_spritePbBlood;
	private UISprite      			_spritePbFgBlood;
	private UITexture               _spriteLadderDuanwei;
	private UITexture               _spriteLadderLevel;
	private UIButton                _btnAccelrationBuff;
	private Transform               _tfControlModel;
	private UIButton                _btnBtnQieHuan;
	private Transform               _tfAim;
	private Transform               _attackControlsUI;
	private Transform               _newbieGuideBattle;
	private BattleBuyWindowController	_battleBuyWindowController;
		
		
	private float           _decreaseFrom           = 1f;
	/// <summary>
	/// Target fill fraction (current HP over max HP) that both bars move toward. ShowHPMessage also
	/// reads it to place a floating number at the bar's current end.
	/// </summary>
	private float           _decreaseTo             = 1f;
	/// <summary>
	/// True while decreaseHPTwinkle is draining the lazy bar, so a second drain coroutine is not
	/// started on top of it.
	/// </summary>
	private bool            _isDecreaseHPTwinkle    = false;
	/// <summary>
	/// Seconds between drain steps. Each step removes 0.6 times this value, so the lazy bar loses
	/// 0.012 every 0.02 s, about 0.6 of the bar per second.
	/// </summary>
	private float           _decreaseIntervale      = 0.02f;
	/// <summary>
	/// Fill fraction at or below which the bar turns red and starts blinking. With 0.3 and a max HP
	/// of 1000, that means 300 HP or less.
	/// </summary>
	private float 			_trinkleBloolPercent 	= 0.3f;
	/// <summary>
	/// True while the hpTwinkle repeating invoke is scheduled, so that later low-HP updates do not
	/// schedule it again.
	/// </summary>
	private bool            isInvoke                = false;
	/// <summary>
	/// Current blink phase: true means the red sprites are showing, and the next hpTwinkle call
	/// switches to green.
	/// </summary>
	private bool            isTwinkle               = false;
	/// <summary>
	/// Set once the exit request has been sent, so answering Yes again does not send
	/// ApplyExitBattle a second time. Nothing in this class resets it.
	/// </summary>
	public  bool            IsApplyingExitBattle    = false;

	public Camera CameraGameBattleHub { get { return _cameraGameBattleHub; } }

	public UITankSkillController UITankSkillController { get { return _uiTankSkillController;}}

	public UIDaojvController UIDaojvController               { get { return _UIDaojvController; } }
	public Transform MinimapUI               { get { return _minimapUI;               } }
	public Transform OtherBloodUI               { get { return _otherBloodUI;               } }
	public IBattleModelAwards AwardsWindowController        { get { return _awardsWindowController;        } }
	/// <summary>
	/// Settable from outside. Update forwards the per-frame OnUpdate call to whichever record
	/// window is assigned here.
	/// </summary>
	public BaseRecord RecordWindow { 
		get { return _recordWindow;       } 
		set { _recordWindow = value; }
	}
	public UITankBuffController UITankBuffController           { get { return _UITankBuffController; } }
	public TankMoveController TankMoveController             { get { return _tankMoveController;             } }
	public TankAttackEffectController TankAttackEffectController    { get { return _tankAttackEffectController;    } }
	public TankAimController TankAimController              { get { return _tankAimController;              } }
	public ShowMessageController ShowMessageController         { get { return _showMessageController;         } }
	public PartnerCommandController PartnerCommandController       { get { return _partnerCommandController;       } }
	public MinimapController MinimapController              { get { return _minimapController;              } }
	public BattleBloodController BloodController                { get { return _bloodController;                } }
	public N2OController N2OController                    { get { return _n2oController;                  } }
	public KillController KillController                   { get { return _killController; } }
	/// <summary>
	/// Created on first access as a plain object. Unlike the other controllers, it is not a
	/// component added in Init.
	/// </summary>
	public BuffListController BuffListController               { 
		get { if(_buffListController == null){
				_buffListController = new BuffListController();	
			}
			return _buffListController; } 
	}
	public BattleStatsUIController BattleStatsUIController       { get { return _battleStatsUIController;       } }
	public Transform AttackControlsUI                { get { return _attackControlsUI; } set { _attackControlsUI = value;}  }
	public Transform NewbieGuideBattle 				{ get { return _newbieGuideBattle;} set { _newbieGuideBattle = value;} }
	public BattleBuyWindowController BattleBuyWindowController       { get { return _battleBuyWindowController; } }

	
	/// <summary>
	/// Fills almost every field, so it must run before any other member is used. transform.Find
	/// returns null for a missing child, so a renamed node makes the GetComponent or AddComponent
	/// call after it throw.
	/// </summary>
	public void Init() {
		// Registered first, so any code that reaches the hub through the level info finds this
		// instance from here on. OnUserRelive also goes through this reference.
		GameSystem.Instance.CurGameLevelInfo.GameBattleHubController = this;

		_cameraGameBattleHub		= transform.Find("Camera")                                  .camera;
		_minimapUI			   = transform.Find("MinimapWindow");
		_otherBloodUI               = transform.Find("OtherBloodBar");
		_attackControlsUI           = transform.Find("AttackControlsUI");

		// View Rank.
		ViewingRankBtn      = transform.FindChild("BtnViewingRank")                     .GetComponent<UIButton>();
		// EventDelegate.Set replaces any existing click handlers, while EventDelegate.Add on the
		// N2O button further down appends to the handlers already there.
		EventDelegate.Set( ViewingRankBtn.onClick, OnViewingRank );
		_lblReliveRemainTime =  ViewingRankBtn.transform.Find("LblRemainReliveTime")         .GetComponent<UILabel>();
		// The relive countdown stays hidden and blank until SetReliveRemainTimeVisible and
		// UpdateReliveRemainTime are called.
		_lblReliveRemainTime.gameObject.SetActive(false);
		_lblReliveRemainTime.text = string.Empty;

		// N2O.
		_btnAccelrationBuff =  transform                        .Find("BtnAccelerationBuff") .GetComponent<UIButton>();
		// The N2O controller lives on the button's own GameObject. UseN2O is added to the same
		// button's click list further down.
		_n2oController = _btnAccelrationBuff.gameObject.AddComponent<N2OController>();
		_n2oController.Init();
		
		// Kill.
		_killController = transform.Find("WindowMessage/KillTips").gameObject.AddComponent<KillController>();
		_killController.Init();
		
		// BattleStats
		_battleStatsUIController = transform.Find("BattleStatsUI").gameObject.AddComponent<BattleStatsUIController>();
		_battleStatsUIController.InitUI();
		
		_btnExit                    = transform.Find("BtnGoBack")                            .GetComponent<UIButton>();

		// AwardsWindow.
		_awardsWindowUI             = transform.FindChild("AwardsWindow");


		_battleBuyWindowController = transform.FindChild("BuyWindow").gameObject.AddComponent<BattleBuyWindowController>();
		_battleBuyWindowController.Init();
		// Initialised and then hidden. ShowBuySkillsCount opens it again through Show.
		_battleBuyWindowController.gameObject.SetActive(false);


		// Each listed mode attaches its own awards controller to AwardsWindow and its own record
		// window to BattleRankWindow, and initialises both. Under VirtualNewMatch, or any mode not
		// listed, both fields stay null. Update's check then skips the record window.
		switch(GameSystem.Instance.CurGameLevelInfo.MatchMode) {
		case MatchMode.GetFlagMatch:
			_awardsWindowController = _awardsWindowUI.gameObject.AddComponent<DuoQiAwardsWindowController>();
			_awardsWindowController.InitUI();
			_recordWindow = transform.Find("BattleRankWindow").gameObject.AddComponent<DuoQiRecordWindow>();
			_recordWindow.InitUI();
			break;
		case MatchMode.HunZhanMatch:
			_awardsWindowController = _awardsWindowUI.gameObject.AddComponent<FreedomBattleAwardsWindowController>();
			_awardsWindowController.InitUI();
			_recordWindow = transform.Find("BattleRankWindow").gameObject.AddComponent<FreedomRecordWindow>();
			_recordWindow.InitUI();
			break;
		case MatchMode.ZaoYuMatch:
			_awardsWindowController = _awardsWindowUI.gameObject.AddComponent<ShaLuAwardsWindowController>();
			_awardsWindowController.InitUI();
			_recordWindow = transform.Find("BattleRankWindow").gameObject.AddComponent<ShaLuRecordWindow>();
			_recordWindow.InitUI();
			break;
		case MatchMode.TianTiMatch:
			_awardsWindowController = _awardsWindowUI.gameObject.AddComponent<TiantiAwardsWindowController>();
			_awardsWindowController.InitUI();
			_recordWindow = transform.Find("BattleRankWindow").gameObject.AddComponent<TiantiRecordWindow>();
			_recordWindow.InitUI();
			break;
		case MatchMode.VirtualNewMatch:
			_awardsWindowUI.gameObject.SetActive(false);
			break;
		case MatchMode.GuardGlory:
				_awardsWindowController = _awardsWindowUI.gameObject.AddComponent<DefendGloryAwardsWindowController>();
				_awardsWindowController.InitUI();
				_recordWindow = transform.Find("BattleRankWindow").gameObject.AddComponent<DefendGloryRecordWindow>();
				_recordWindow.InitUI();
				break;
		}

		// The movement controller sits on the Container child, but setRockingBarVisible toggles
		// that same GameObject.
		_tankMoveController         = transform.Find("TankMoveController/Container")        .gameObject.AddComponent<TankMoveController>();
		_tankMoveController.InitUI();

		_UITankBuffController = transform.Find("WindowMessage/BuffList")        .gameObject.AddComponent<UITankBuffController>();
		_UITankBuffController.Init();

		_tankAimController          = transform.Find("BtnSight")                            .gameObject.AddComponent<TankAimController>();
		_tankAimController.Init();

		_uiTankSkillController = transform.Find("AttackControlsUI/Bg/SkillContainer").gameObject.AddComponent<UITankSkillController>();

		_UIDaojvController = transform.Find("AttackControlsUI/Bg/DaojvContainer").gameObject.AddComponent<UIDaojvController>();
		// These two are activated explicitly, whatever their state in the prefab.
		_UIDaojvController.gameObject.SetActive(true);

		_showMessageController      = transform.Find("WindowMessage")                       .gameObject.AddComponent<ShowMessageController>();
		_showMessageController.gameObject.SetActive(true);
		_showMessageController.Init();

		// Partner Command.
		_tfAim = transform.Find("Aim");
		_partnerCommandController   = transform.Find("BtnChat")                             .gameObject.AddComponent<PartnerCommandController>();
		// The chat button is hidden in HunZhan matches and in either newbie-guide state. Its
		// controller is still attached, and SetBattleUIVisibile toggles this same BtnChat
		// GameObject.
		if(GameSystem.Instance.CurGameLevelInfo.MatchMode == MatchMode.HunZhanMatch 
		   || GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching
		   || GameSystem.Instance.NewbieGuideManager.IsNewbieGuide) {
			transform.Find("BtnChat").gameObject.SetActive(false);
		}
		
		_lblPlayerName              = transform.Find("OwnBloodBar/LabelPlayerName")	        .GetComponent<UILabel>();
		_lblTankName                = transform.Find("OwnBloodBar/LabelTankName")	        .GetComponent<UILabel>();
		_lblBloodState              = transform.Find("OwnBloodBar/LabelExpValue")			.GetComponent<UILabel>();
		_pbblood                    = transform.Find("OwnBloodBar/PorgressBlood") 			.GetComponent<UIProgressBar>();
		_pbbloodLazy                = transform.Find("OwnBloodBar/PorgressBloodLazy")		.GetComponent<UIProgressBar>();
		// _spritePbBlood is the main bar's own sprite and _spritePbFgBlood is its Fg child. Both
		// get their sprite names swapped between the red and green sets.
		_spritePbBlood              = _pbblood.GetComponent<UISprite>();
		_textNationalFlag           = transform.Find("OwnBloodBar/LabelPlayerName/SpNationalFlag")       .GetComponent<UITexture>();
		_spritePbFgBlood            = _pbblood.transform.FindChild("Fg")                    .GetComponent<UISprite>();
		
		_spriteLadderDuanwei        = transform.Find("OwnBloodBar/LabelPlayerName/SpLadder")               .GetComponent<UITexture>();
		_spriteLadderLevel          = transform.Find("OwnBloodBar/LabelPlayerName/SpLadder/SpLevel")               .GetComponent<UITexture>();
		// The ladder icons stay hidden until UpdateBattlePlayerTiantiInfo has loaded their
		// textures.
		_spriteLadderDuanwei.gameObject.SetActive(false);
		_spriteLadderLevel.gameObject.SetActive(false);
		 
		
		// The back button does not leave directly. It goes through requestForceStopGame's
		// confirmation dialog.
		EventDelegate.Set( _btnExit.onClick, requestForceStopGame);
		EventDelegate.Add(_btnAccelrationBuff.onClick, UseN2O);
		
		_minimapController          = _minimapUI.gameObject.    AddComponent<MinimapController>();
		// The minimap controller is attached but starts inactive.
		_minimapController.gameObject.SetActive(false);
		_bloodController            = _otherBloodUI.gameObject.   AddComponent<BattleBloodController>();
		_bloodController.Init();
		_tankAttackEffectController = transform.Find("WindowAttackEffect").gameObject.AddComponent<TankAttackEffectController>();
		_tankAttackEffectController.Init();

		// NewbieGuild
		_tfControlModel = transform.Find("BtnControlMode");
		// Battle-teaching mode always loads the guide overlay and hides the control-mode button.
		// Plain newbie-guide mode does so only while HasCompletedStatus is numerically below
		// BattleGuideComplated. loadNewbieGuideBattle finishes in a later callback, but
		// newbieGuide runs at once.
		if(GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching)	{
			loadNewbieGuideBattle();
			// close ui
			SetControlModeEnable(false);
			newbieGuide();
		}else if(GameSystem.Instance.NewbieGuideManager.IsNewbieGuide) {
			loadNewbieGuideBattle();
			if(GameSystem.Instance.NewbieGuideManager.HasCompletedStatus < (int)GuideStatus.BattleGuideComplated)	{
				// close ui
				SetControlModeEnable(false);
				newbieGuide();
			}
		}


		// 切换视角
		_btnBtnQieHuan = transform.Find("BtnQieHuan").GetComponent<UIButton>();
		// The spectator switch button stays hidden until SetSpectatorUIVisible(true).
		_btnBtnQieHuan.gameObject.SetActive(false);
		EventDelegate.Set( _btnBtnQieHuan.onClick,() =>{
			GameSystem.Instance.CurGameLevelInfo.SpectatorManager.ChangeSpectatorPlayer();
		} );
	}

	public void UpdateReliveRemainTime(int remainTimeSecconds) { _lblReliveRemainTime.text = remainTimeSecconds.ToString(); }
	public void SetReliveRemainTimeVisible(bool isVisible)     { _lblReliveRemainTime.gameObject.SetActive(isVisible); }

	public void UpdateBattlePlayerName(string playerName) { _lblPlayerName.text = playerName; }
	public void UpdateBattlePlayerTankName(string playerTankName) { _lblTankName.text = playerTankName; }
	/// <summary>
	/// Hides both icons first, so a non-ladder match, an unknown template id (List.Find then
	/// returns null) or a failed load leaves them hidden. Each icon is loaded on its own and shown
	/// in its own callback, so one can appear without the other.
	/// </summary>
	public void UpdateBattlePlayerTiantiInfo(int exploitTemplateID) { 
		_spriteLadderDuanwei.gameObject.SetActive(false);
		_spriteLadderLevel.gameObject.SetActive(false);
		if(GameSystem.Instance.CurGameLevelInfo.MatchMode == MatchMode.TianTiMatch) {
			t_exploit_templete exploitTemplate = GameSystem.Instance.ResourseManager.BaseData.t_exploit_templete_List.Find(p=>p.id == exploitTemplateID);
			if(exploitTemplate != null)
			{
				GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(exploitTemplate.icon_duan, null , (isSuc, obj) => {
					if(isSuc)
					{
						_spriteLadderDuanwei.mainTexture = obj as Texture2D;
						_spriteLadderDuanwei.gameObject.SetActive(true);
					}else{
						Logger.LogError("duan image load faield:" + exploitTemplate.icon_duan);
					}
				}, true);
				GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(exploitTemplate.icon_level, null , (isSuc, obj) => {
					if(isSuc)
					{
						_spriteLadderLevel.mainTexture = obj as Texture2D;
						_spriteLadderLevel.gameObject.SetActive(true);
					}else{
						Logger.LogError("tianti level image load faield:" + exploitTemplate.icon_level);
					}
				}, true);
			}
		}
	}
	/// <summary>
	/// Shows an empty bar and stops blinking, so the bar stays red. isInvoke keeps its value. If it
	/// was true, later low-HP updates will not restart blinking until an update above the threshold
	/// clears it.
	/// </summary>
	public void OnCurUserDeadUpdateHp() {
		UpdateBattlePlayerHPInfo(0, GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserPropsInfo.HPMax);
		CancelInvoke("hpTwinkle");
		_spritePbFgBlood.spriteName = "BattleBarBloodOwnRed";
		_spritePbBlood.spriteName = "BattleBarBloodOwnBgRed";
	}
	/// <summary>
	/// Floating HP messages waiting or showing, oldest at the head. An item's IsShow becomes true
	/// once its display coroutine has started, and it stays queued until that coroutine dequeues
	/// it.
	/// </summary>
	Queue<BloodManagerItem> BloodManagerItemQueue = new Queue<BloodManagerItem>();
	/// <summary>
	/// Places the number at the lazy bar's local position, shifted by width times _decreaseTo minus
	/// half the width. For a width of 200 and _decreaseTo of 0.4, that is 80 - 100 = -20. The y
	/// value comes from the tank-name label. Call it after updating HP so the position uses the new
	/// fraction.
	/// </summary>
	public void ShowHPMessage(int result, BloodMessageType bloodMessageType)
	{
		int _pbbloodLazyWidth = _pbbloodLazy.foregroundWidget.width;
		Vector3 bloodPos = _pbbloodLazy.transform.localPosition;
		bloodPos.x += _pbbloodLazyWidth * _decreaseTo - _pbbloodLazyWidth / 2f;
		bloodPos.y = _lblTankName.transform.localPosition.y;
		BloodManagerItemQueue.Enqueue(new BloodManagerItem () {
			BloodValue = result,
			bloodMessageType = bloodMessageType,
			BloodPos = bloodPos
		});
		beginShowMessage();
	}
	/// <summary>
	/// Starts the head item only when no queued item is marked as showing, so normally one message
	/// plays at a time. The coroutine runs on GameBaseController, so deactivating this HUD does not
	/// stop it.
	/// </summary>
	private void beginShowMessage()
	{
		if(BloodManagerItemQueue.Count > 0)
		{
			BloodManagerItem bm = BloodManagerItemQueue.FirstOrDefault(p => p.IsShow == true);
			if(bm == null)
			{
				GameSystem.Instance.GameBaseController.StartCoroutine(beginShowBloodMessage(BloodManagerItemQueue.Peek()));
			}
		}
	}
	/// <summary>
	/// Normal hits use the same prefab as back-armour hits. Enum values not listed leave the name
	/// empty, which skips spawning but still waits and dequeues, keeping the queue moving.
	/// </summary>
	private IEnumerator beginShowBloodMessage(BloodManagerItem item)
	{
		item.IsShow = true;
		string bloodPrefName = string.Empty;
		switch(item.bloodMessageType) {
		case BloodMessageType.FrontAmor:
			bloodPrefName = "BloodMessageFrontAmor";
			break;
		case BloodMessageType.SideAmor:
			bloodPrefName = "BloodMessageSideAmor";
			break;
		case BloodMessageType.BackAmor:
			bloodPrefName = "BloodMessageBackAmor";
			break;
		case BloodMessageType.Normal:
			bloodPrefName = "BloodMessageBackAmor";
			break;
		case BloodMessageType.Baoji:
			bloodPrefName = "BloodMessageBaoji";
			break;
		case BloodMessageType.Jiaxue:
			bloodPrefName = "BloodMessageAdd";
			break;
		}
		if(!string.IsNullOrEmpty(bloodPrefName)) {
			GameSystem.Instance.ObjectPoolManager.TakeObjByResName(bloodPrefName, obj => {
				if(obj != null) {
					obj.gameObject.SetActive(true);
					// The pooled object is re-parented next to the lazy bar and given an identity
					// local transform, so BloodPos, which was computed in that space, lands in the
					// right place.
					obj.transform.parent = _pbbloodLazy.transform.parent;
					obj.transform.localPosition = item.BloodPos;
					obj.transform.localRotation = Quaternion.identity;
					obj.transform.localScale = Vector3.one;
					obj.gameObject.SetActive(true);
					TweenPosition tp = obj.GetComponent<TweenPosition>();
					if(tp)
					{	tp.worldSpace = false;
						tp.from = item.BloodPos;
						// The tween makes the number rise 70 local units from where it spawns.
						tp.to = item.BloodPos + new Vector3(0f, 70f, 0f);
					}
					BloodMessage bm = obj.AddComponent<BloodMessage>();
					bm.BloodMessageType = item.bloodMessageType;
					bm.BloodValue = item.BloodValue;
					bm.Play();
				}else{
					Logger.LogError("飘血，没找到资源:" + bloodPrefName);
				}
			});
		}
		// Messages start at a fixed 0.5 s spacing, however long each animation lasts.
		yield return new WaitForSeconds(0.5f);
		// ClearHPMessage may have emptied the queue during the wait, and a new item queued since
		// then is shown by its own coroutine, so only this item is dequeued.
		if(BloodManagerItemQueue.Count > 0 && BloodManagerItemQueue.Peek() == item)
		{
			BloodManagerItemQueue.Dequeue();
		}
		// Moves on to the next queued item, if any.
		beginShowMessage();
	}
	/// <summary>
	/// Sets both bars at once, with no drain animation and no change of colour. The float division
	/// never throws. For example, 750 HP out of 1000 gives 0.75, while a maxHP of 0 gives infinity
	/// or NaN.
	/// </summary>
	public void InitHPMessage(int curHP, int maxHP)
	{
		_decreaseTo = (float)curHP/maxHP;
		
		_pbblood.value = _decreaseTo;
		_pbbloodLazy.value = _decreaseTo;
	}
	/// <summary>
	/// Drops pending messages only. A message already playing finishes, and its guarded dequeue
	/// copes with the empty queue.
	/// </summary>
	public void ClearHPMessage()
	{
		BloodManagerItemQueue.Clear();
	}
	/// <summary>
	/// The main bar jumps to the new fraction, while the lazy bar drains toward it. A running drain
	/// is not restarted, because its loop re-reads _decreaseTo on every step. If HP went up, the
	/// loop does not run and the lazy bar snaps up to the new fraction. For example, 600 of 1000
	/// gives 0.6.
	/// </summary>
	public void UpdateBattlePlayerHPInfo(int curHP, int maxHP) {
		_decreaseFrom = _pbbloodLazy.value;
		_decreaseTo = (float)curHP/maxHP;
		if(!_isDecreaseHPTwinkle)
			StartCoroutine (decreaseHPTwinkle ());
	
		_lblBloodState.text = curHP + " / " + maxHP;
		_pbblood.value = _decreaseTo;
		if(_pbblood.value <= _trinkleBloolPercent) {
			if(!isInvoke)
			{	_spritePbFgBlood.spriteName = "BattleBarBloodOwnRed";
				_spritePbBlood.spriteName = "BattleBarBloodOwnBgRed";
				isTwinkle = true;
				// The first toggle comes 1 s later, then one every 0.5 s. Because the sprites were
				// just set to red, the first toggle switches them to green.
				InvokeRepeating("hpTwinkle" , 1.0f, 0.5f);
				isInvoke = true;
			}
		}else{
			// Above the threshold, blinking stops and the green sprites are restored.
			CancelInvoke("hpTwinkle");
			isInvoke = false; 
			_spritePbFgBlood.spriteName = "BattleBarBloodOwnGreen";
			_spritePbBlood.spriteName = "BattleBarBloodOwnBg";
			
		}
	}
	/// <summary>
	/// Lowers the lazy bar by 0.012 per step. Going from 1.0 to 0.4 takes 50 steps, about 1 s. The
	/// inner check skips the wait after the last step, and the final assignment snaps the bar to
	/// the exact target, since the last step can overshoot below it.
	/// </summary>
	private IEnumerator decreaseHPTwinkle() {
		if(!_isDecreaseHPTwinkle)
		{
			_isDecreaseHPTwinkle = true;
			while (_pbbloodLazy.value > _decreaseTo) {
				_pbbloodLazy.value -= _decreaseIntervale * 0.6f;
				if(_pbbloodLazy.value > _decreaseTo) {
					yield return new WaitForSeconds(_decreaseIntervale);
				}
			}
		}
		
		_isDecreaseHPTwinkle = false;
		_pbbloodLazy.value = _decreaseTo;
		yield return null;
	}
	/// <summary>
	/// Called by name through InvokeRepeating and CancelInvoke. Renaming this method breaks both
	/// string references without any compile error.
	/// </summary>
	private void hpTwinkle()
	{
		if(isTwinkle)
		{
			_spritePbFgBlood.spriteName = "BattleBarBloodOwnGreen";
			_spritePbBlood.spriteName = "BattleBarBloodOwnBg";
			isTwinkle = false;
		}else{
			_spritePbFgBlood.spriteName = "BattleBarBloodOwnRed";
			_spritePbBlood.spriteName = "BattleBarBloodOwnBgRed";
			isTwinkle = true;
		}

	}
	/// <summary>
	/// Unity's overloaded bool check on RecordWindow is false for both null and destroyed objects.
	/// </summary>
	void Update() {
		
		if (RecordWindow) {
			RecordWindow.OnUpdate();
		}
	}

	#region NewbieGuider
	/// <summary>
	/// The load is asynchronous, and _newbieGuideBattle stays null until it succeeds. A failed load
	/// does nothing. On success, the overlay is parented under the hub with an identity local
	/// transform, registered with the guide manager, and given references into the attack controls.
	/// </summary>
	private void loadNewbieGuideBattle() {
		GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource("NewbieGuideBattle", null,
		     (isSuccess, newbieGuideBattleAsset) => {
				if(isSuccess) {
					GameObject newbieGuideBattleGo = (GameObject)Instantiate(newbieGuideBattleAsset);
					newbieGuideBattleGo.name = "NewbieGuideBattle";
					newbieGuideBattleGo.transform.parent = transform;
					newbieGuideBattleGo.transform.localPosition = Vector3.zero;
					newbieGuideBattleGo.transform.localRotation = Quaternion.identity;
					newbieGuideBattleGo.transform.localScale = Vector3.one;
				
					_newbieGuideBattle = newbieGuideBattleGo.transform;
				
					NewbieGuideBattleController controll = _newbieGuideBattle.gameObject.AddComponent<NewbieGuideBattleController>();
					GameSystem.Instance.NewbieGuideManager.NewbieGuideBattleController = controll;

					controll.AttackControllerUI = _attackControlsUI;
					controll.BtnSkillAttack = _attackControlsUI.Find("Bg/SkillContainer/BtnSkill").GetComponent<UISprite>();
					controll.BtnSkillAttackCount = _attackControlsUI.Find("Bg/SkillContainer/BtnSkill/LableUpCount").GetComponent<UILabel>();
					controll.DaoJvContainer = _attackControlsUI.Find("Bg/DaojvContainer");
					controll.BtnAttack = _attackControlsUI.Find("Bg/SkillContainer/BtnCommonAttack").GetComponent<UISprite>();
					controll.TfTankMove = transform.Find("TankMoveController");
					controll.Init();
				}
		}, true);
	}
	/// <summary>
	/// The aim button stays active but loses its click collider, its background and its UISprite.
	/// Destroy only takes effect at the end of the frame. The rank button, the N2O button and the
	/// attack controls are hidden for the guide.
	/// </summary>
	private void newbieGuide() {
		// aim
		_tankAimController.gameObject.collider2D.enabled = false;
		_tankAimController.gameObject.SetActive(true);
		_tankAimController.transform.Find("Bg").gameObject.SetActive(false);
		Destroy(_tankAimController.GetComponent<UISprite>());
		
		// close ui
		ViewingRankBtn.gameObject.SetActive(false);	
		_btnAccelrationBuff.gameObject.SetActive(false);
		_attackControlsUI.gameObject.SetActive(false);
		
	}
	#endregion

	public void SetControlModeEnable(bool b) {
		_tfControlModel.gameObject.SetActive( b);
	}
	public void SetControlModeClickable(bool b) {
		// Needs a BoxCollider2D on the control-mode node. Unlike SetControlModeEnable, this keeps
		// the node visible.
		_tfControlModel.GetComponent<BoxCollider2D>().enabled = b;
	}
	/// <summary>
	/// Acts only when the revived fighter is the local player. In spectator mode, the camera is
	/// moved back to that player and the switch button is hidden.
	/// </summary>
	public void OnUserRelive(UserBattleBaseInfo reliveUser) {
		if (reliveUser.FighterStatus.IsCurrentPlayer) {
			_recordWindow.CloseWindow();
			GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetBattleUIVisibile(true);
			if (GameSystem.Instance.CurGameLevelInfo.SpectatorManager.IsSpectatorMode) {
				GameSystem.Instance.CurGameLevelInfo.SpectatorManager.SetSpectatorPlayer(reliveUser);
				GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetSpectatorUIVisible(false);
			}
		}
	}
	/// <summary>
	/// Only the local player's death hides the battle controls. Other players' deaths leave the HUD
	/// unchanged.
	/// </summary>
	public void OnUserDeath(UserBattleBaseInfo reliveUser) {
		if (reliveUser.FighterStatus.IsCurrentPlayer) {
			SetBattleUIVisibile(false);
		}
	}





	/// <summary>
	/// In PlayerOffLive mode this asks for confirmation and leaves. Otherwise it closes the record
	/// window if it is open, or else leaves through an open awards window. The cast to BaseAwards
	/// throws if the awards controller is not one.
	/// </summary>
	public void OnUserClickBack() {
		if (GameSystem.Instance.CurGameLevelInfo.BattleOverMode == BattleOverMode.PlayerOffLive) {
			requestForceStopGame();
		} else {
			if (_recordWindow.gameObject.IsActive()) {
				_recordWindow.CloseWindow();
			} else if (((BaseAwards)_awardsWindowController).gameObject.IsActive()) {
				((BaseAwards)_awardsWindowController).DestroyBattleAndGotoLobby();
			}
		}
	}
	/// <summary>
	/// Ignored during the newbie guide and once the battle has ended. The dialog text depends on
	/// mode: a ladder warning, a teaching warning, or a default no-reward warning.
	/// </summary>
	private void requestForceStopGame() {
		// 新手引导， 不再请求
		if(GameSystem.Instance.NewbieGuideManager.IsNewbieGuide) {
			Logger.Log("新手引导时，忽略玩家退出游戏的请求。");
			return;
		}
		if (!GameSystem.Instance.CurGameLevelInfo.IsBattleEnd) {
			string showMessage = string.Empty;
			if(GameSystem.Instance.CurGameLevelInfo.MatchMode == MatchMode.TianTiMatch) {
				showMessage = "ExitLadderTips".Translate();
			}else{
				showMessage = "NowQuitNoAward".Translate();
				if(GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching)	{
					showMessage = "NowQuitNewbieGuide".Translate();
				}
			}
			GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(showMessage, "TiShi".Translate(), DialogButtons.YesNo, dlgResult => {
				if (dlgResult == DialogResult.Yes) {
					// Teaching mode records a failed step, clears its flag and returns to the
					// lobby locally without asking the server. Other modes send one exit request
					// and wait.
					if(GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching) {
						Logger.Log("设置进入新手教程，并选择了退出训练场");
						GameSystem.Instance.TalkingDataInteraction.MissionInteraction.MissionFailed(GameSystem.Instance.NewbieGuideManager.LogController.CurStep, TalkDataMissionFailedCause.GoBackToLobby);
						GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching = false;
						GameSystem.Instance.CurGameLevelInfo.DestroyBattleAndGotoLobby();
					}else{
						if(!IsApplyingExitBattle) {
							IsApplyingExitBattle = true;
							GameSystem.Instance.NetworkProxy.ApplyExitBattle();
						}
					}
				}
			}, true);
		}
	}
	/// <summary>
	/// Marks the battle as ended first, which makes later back-button exit requests do nothing.
	/// Only modes that created an awards controller forward the result; VirtualNewMatch has none.
	/// </summary>
	public void OnReceiveBattleAwards(IBattleAwards info) {
		GameSystem.Instance.CurGameLevelInfo.IsBattleEnd = true;

		sendTankControlMode();
		if (info.IsSuccess == true) {
			switch(GameSystem.Instance.CurGameLevelInfo.MatchMode) {
			case MatchMode.GetFlagMatch:
			case MatchMode.HunZhanMatch:
			case MatchMode.ZaoYuMatch:
			case MatchMode.TianTiMatch:
			case MatchMode.GuardGlory:
				AwardsWindowController.ReciveBattleAwards(info);
				break;
			}
		} else {
			Logger.LogError("Receive Battle Awards Fiald!");
		}
	}
	private void sendTankControlMode() {
		// Sends 1 for JiaShiMode and 2 for any other control mode.
		byte tankControlMode = (byte)(TankMoveController.CurTankControlMode == TankControlMode.JiaShiMode ? 1 : 2);
		int OPPlatformType = (int)GameSystem.Instance.ExternalInteractionController.ExternalCaller.CurrentOPPlatformType;
		GameSystem.Instance.NetworkProxy.SendTankControlMode(tankControlMode, GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname, OPPlatformType);
	}
	public void OnViewingRank() {
		GameSystem.Instance.NetworkProxy.GetBattleRank( GameSystem.Instance.CurGameLevelInfo.BattleID);
	}
	public void BeginShowRank(int waitSecconds) {
		StartCoroutine( beginShowRank(waitSecconds) );
	}
	/// <summary>
	/// After the delay, only PlayerOffLive mode opens the ranking. It marks the record window as
	/// opened from death, then requests the rank as the rank button does.
	/// </summary>
	private IEnumerator beginShowRank(int waitSecconds) {
		yield return new WaitForSeconds(waitSecconds);
		if (GameSystem.Instance.CurGameLevelInfo.BattleOverMode == BattleOverMode.PlayerOffLive) {
			_recordWindow.RecordState = OpenRecordState.Death;
			OnViewingRank();
		}
		
	}
	public void ShowKillCount(ScKillCount scKillCount) {
		// Acts only when IsSuccess equals 1. The counts are ordered so that the local player's
		// team is always passed first.
		if (scKillCount.IsSuccess == 1) {
			if (GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.TeamID == scKillCount.TeamID1) {
				_battleStatsUIController.SetKillNumber(scKillCount.TeamID1KillCount, scKillCount.TeamID2KillCount);
			} else {
				_battleStatsUIController.SetKillNumber(scKillCount.TeamID2KillCount, scKillCount.TeamID1KillCount);
			}
		}
	}
	
	
	
	#region 	
	public void UseN2O() {
		N2OController.UseN2O();
	}
	
	/// <summary>
	/// Nothing is shown if the message controller is missing or destroyed. Types 1 to 3 show for 2
	/// s. BattleMessage4 goes to ShowMessage5 with the arguments 5 and 5.0f.
	/// </summary>
	public void ShowBattleMessage(SystemMessageType systemMessageType, string word) {
		if (ShowMessageController) {
			switch(systemMessageType) {
			case SystemMessageType.None: break;
			case SystemMessageType.BattleMessage1: ShowMessageController.ShowMessage1(word, 2.0f); break;
			case SystemMessageType.BattleMessage2: ShowMessageController.ShowMessage2(word, 2.0f); break;
			case SystemMessageType.BattleMessage3: ShowMessageController.ShowMessage3(word, 2.0f); break;
			case SystemMessageType.BattleMessage4: ShowMessageController.ShowMessage5(word, 5 ,5.0f); break;
			}
		}
	}
	
	public void ShowBuySkillsCount(Net.Model.t_tank_skill_templete skillTemplate) {
		_battleBuyWindowController.Show(skillTemplate);
	}
	
	
	
	
	/// <summary>
	/// 这里统一控制战斗内显示的UI。
	/// </summary>
	public void SetBattleUIVisibile(bool isBattleUIVisibile) {

		// Toggles seven groups together: chat, control mode, move stick, aim button, N2O, attack
		// controls and aim marker. The spectator switch button and the minimap are left alone.
		setCombatCommondVisible( isBattleUIVisibile);
		
		setControlModeVisible( isBattleUIVisibile);
		
		setRockingBarVisible( isBattleUIVisibile);
		
		setAimJingVisible( isBattleUIVisibile);
		
		setN2OVisible( isBattleUIVisibile);

		setAttackControlVisible( isBattleUIVisibile);
		
		setAimVisible( isBattleUIVisibile);

	}

	public void SetSpectatorUIVisible( bool isSpectatorUIVisibile) {
		// Separate from SetBattleUIVisibile, so the spectator button and the battle controls can
		// be shown independently.
		_btnBtnQieHuan.gameObject.SetActive (isSpectatorUIVisibile);
	}
	
	private void setCombatCommondVisible(bool b) {
		_partnerCommandController.gameObject.SetActive( b);
	}
	
	private void setControlModeVisible(bool b) {
		_tfControlModel.gameObject.SetActive( b);
	}
	
	private void setRockingBarVisible(bool b) {
		_tankMoveController.gameObject.SetActive( b);
	}
	
	
	private void setAimJingVisible(bool b) {
		_tankAimController.gameObject.SetActive( b);
	}
	
	
	private void setN2OVisible(bool b) {
		_btnAccelrationBuff.gameObject.SetActive( b);
	}
	
	
	private void setAttackControlVisible(bool b) {
		_attackControlsUI.gameObject.SetActive( b);
	}
	
	private void setAimVisible(bool b) {
		// _tfAim is the Aim node found in Init, which is a different object from the aim button
		// that setAimJingVisible toggles.
		_tfAim.gameObject.SetActive( b);
	}
	#endregion

}
