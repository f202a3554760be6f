/*
 * Runs the tutorial layer of a scripted battle. Init finds the tutorial UI under this object,
 * hides it and picks the result sprites for the language setting. When battle teaching is open or
 * not yet completed, Init also queues seven guide steps, each holding a reference back to this
 * controller, and starts the first one. The other public methods and coroutines are helpers called
 * from outside: they switch hints and tips, animate the progress label, and script a robot that
 * moves, aims and fires. They also fake prop use and HP changes by calling the battle controller
 * reached through GameSystem.Instance. Init must run before any of them, because the private
 * Transforms they use are only assigned there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Net.Model;
using UnityEngine;

/// <summary>
/// Every private Transform and label below is assigned only by Init through transform.Find. Until
/// Init runs, the methods that use them hit null references.
/// </summary>
public class NewbieGuideBattleController : MonoBehaviour {
    private UIProgressBar _progressBar;
    private Transform _battleGameOver;
    private Transform _battleComplete;
    private Transform _hand;
    private Transform _pointTo;
    private Transform _tipsWindow;
    private UIButton _tipsWindowNextStep;
    private UILabel _tipWindowDes;
    private UILabel _progressBarDes;
    private UILabel _progressBarDes2;

    #region 第三阶段手势引导用到的物体

    public Transform AttackControllerUI; // 攻击用的技能按钮图片的父层级
    public UISprite BtnAttack; // 攻击按钮
    public UISprite BtnSkillAttack; // 技能按钮
    public UILabel BtnSkillAttackCount; // 技能的使用次数
    public Transform DaoJvContainer; // 道具list
    public Transform TfTankMove; // 移动用的操作遥感
    private Transform _tranCommonFireTip; // 新手引导攻击提示
    private Transform _tranUseDaojvTip; // 新手引导使用道具攻击提示
    private Transform _tranSkillFireTip; // 新手引导使用技能提示
    private Transform _tfControlModel; // 新手引导 远程遥控操作
    private Transform _tfPointLeft; // 新手引导 遥控攻击 左
    private Transform _tfPointRight; // 新手引导 遥控攻击 右
    public TweenPosition TpProgressBarDes;
    public TweenAlpha TaProgressBarDes;
    public TweenPosition TpProgressBarDes2;
    public TweenAlpha TaProgressBarDes2;

    #endregion

    #region 第四阶段战斗继续按钮的显示物体

    private Transform _tfGuideBattleContinue;
    /// <summary>
    /// Default of 3 that Inspector or outside code may override. Nothing in this class reads it.
    /// </summary>
    public int SkillAttackCount = 3; // 默认技能三次

    #endregion


    #region 新手引导管理List

    /// <summary>
    /// Ordered tutorial steps. Init fills it in play order, and the NewbieGuideStepList getter
    /// creates it when needed.
    /// </summary>
    private Queue<INewbieGuide> _newbieGuideStepList;

    #endregion

    #region 新手引导当前显示的步骤数

    /// <summary>
    /// Step that is currently running. Init sets it to the head of the queue, and outside code can
    /// replace it through CurrentGuideStep.
    /// </summary>
    private INewbieGuide _currentGuideStep;

    #endregion

    public UIProgressBar ProgressBar {
        get { return _progressBar; }
        set { _progressBar = value; }
    }

    public Transform BattleGameOver {
        get { return _battleGameOver; }
        set { _battleGameOver = value; }
    }

    public Transform BattleComplete {
        get { return _battleComplete; }
        set { _battleComplete = value; }
    }

    public Transform Hand {
        get { return _hand; }
        set { _hand = value; }
    }

    public Transform PointTo {
        get { return _pointTo; }
        set { _pointTo = value; }
    }

    public Transform TipsWindow {
        get { return _tipsWindow; }
        set { _tipsWindow = value; }
    }

    public UIButton TipsWindowNextStep {
        get { return _tipsWindowNextStep; }
        set { _tipsWindowNextStep = value; }
    }

    public UILabel TipWindowDes {
        get { return _tipWindowDes; }
        set { _tipWindowDes = value; }
    }

    public UILabel ProgressBarDes {
        get { return _progressBarDes; }
        set { _progressBarDes = value; }
    }

    public UILabel ProgressBarDes2 {
        get { return _progressBarDes2; }
        set { _progressBarDes2 = value; }
    }

    public Queue<INewbieGuide> NewbieGuideStepList {
        get {
            // Init sets the field to null first, so a second Init starts from a new empty queue
            // and the old steps are not kept.
            if (_newbieGuideStepList == null) {
                _newbieGuideStepList = new Queue<INewbieGuide>();
            }
            return _newbieGuideStepList;
        }
    }

    public INewbieGuide CurrentGuideStep {
        get { return _currentGuideStep; }
        set { _currentGuideStep = value; }
    }

    public Transform TfZhengMianCeMian;

    /// <summary>
    /// Init must run once before any other member, since it is the only place the child Transforms
    /// and labels are looked up. Each transform.Find path must exist under this object, because the
    /// result is used right away with no null check.
    /// </summary>
    public void Init() {
        _newbieGuideStepList = null;
        // The three attack hint objects start hidden. ShowGuideTipCirle later shows at most one of
        // them at a time.
        _tranCommonFireTip = transform.Find("AttackTips/Attack");
        _tranUseDaojvTip = transform.Find("AttackTips/DaoJv");
        _tranSkillFireTip = transform.Find("AttackTips/Skill");
        _tranCommonFireTip.gameObject.SetActive(false);
        _tranUseDaojvTip.gameObject.SetActive(false);
        _tranSkillFireTip.gameObject.SetActive(false);


        _progressBar = transform.Find("ProgressBar").GetComponent<UIProgressBar>();
        _progressBarDes = _progressBar.transform.Find("LabelDes").GetComponent<UILabel>();
        // These tween fields are public, but Init always replaces them with the components on the
        // two progress labels. Values set in the Inspector are lost once Init runs.
        TpProgressBarDes = _progressBarDes.GetComponent<TweenPosition>();
        TaProgressBarDes = _progressBarDes.GetComponent<TweenAlpha>();
        _progressBar.value = 0;
        _progressBarDes.text = string.Empty;
        _progressBarDes2 = _progressBar.transform.Find("LabelDes2").GetComponent<UILabel>();
        TpProgressBarDes2 = _progressBarDes2.GetComponent<TweenPosition>();
        TaProgressBarDes2 = _progressBarDes2.GetComponent<TweenAlpha>();


        _battleGameOver = transform.Find("BattleGameOver");
        _battleComplete = transform.Find("BattleComplete");
        // _tfDadepiaoliang must be assigned before the next call, because SetDadePiaoliangVisible
        // uses it directly.
        _tfDadepiaoliang = transform.Find("DaDePiaoLiang");
        SetDadePiaoliangVisible(false);

        // Only language type 6 uses the sprite names without the _English suffix. Every other
        // value, including unset ones, gets the _English set.
        if (GameSystem.Instance.UserSettingManager.UserSettingInfo.LanguageType == 6) {
            _battleComplete.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "BattleOK";
            _battleGameOver.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "BattleEnd";
            _tfDadepiaoliang.Find("Icon").gameObject.GetComponent<UISprite>().spriteName =
                "dadepiaoliang";
        }
        else {
            _battleComplete.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "BattleOK_English";
            _battleGameOver.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "BattleEnd_English";
            _tfDadepiaoliang.Find("Icon").gameObject.GetComponent<UISprite>().spriteName =
                "dadepialliang_English";
        }
        _battleGameOver.gameObject.SetActive(false);
        _battleComplete.gameObject.SetActive(false);


        _hand = transform.Find("Hand");
        _pointTo = transform.Find("PointTo");
        _hand.gameObject.SetActive(false);
        _pointTo.gameObject.SetActive(false);


        _tipsWindow = transform.Find("TipsWindow");
        _tipsWindowNextStep = _tipsWindow.Find("Window/BtnNext").GetComponent<UIButton>();
        _tipWindowDes = _tipsWindow.Find("Window/LabelDes").GetComponent<UILabel>();
        _tipsWindow.gameObject.SetActive(false);
        _tipWindowDes.text = string.Empty;


        _tfControlModel = transform.Find("ControlMode");
        _tfPointLeft = _tfControlModel.Find("SpritePointtoLeft");
        _tfPointLeft.gameObject.SetActive(false);
        _tfPointRight = _tfControlModel.Find("SpritePointtoRight");
        _tfPointRight.gameObject.SetActive(false);
        _tfControlModel.gameObject.SetActive(false);
        
        TfZhengMianCeMian = transform.Find("ZhengMianCeMian");
        TfZhengMianCeMian.gameObject.SetActive(false);

        _tfGuideBattleContinue = transform.Find("BattleNewbie3");
        _tfGuideBattleContinue.gameObject.SetActive(false);
        
        
        // The progress bar and the AttackTips root stay hidden unless the tutorial branch below
        // shows them again.
        _progressBar.gameObject.SetActive(false);
        transform.Find("AttackTips").gameObject.SetActive(false);

        
        // 显示阶段性引导
        if (GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching
            || GameSystem.Instance.NewbieGuideManager.HasCompletedStatus < (int)GuideStatus.BattleGuideComplated) {
            // Passes a fixed id to the battle controller's HideOrShowOtherPlayerTank before the
            // tutorial steps start.
            ShowOrHideOtherTank(-800L);
            _progressBar.gameObject.SetActive(true);
            transform.Find("AttackTips").gameObject.SetActive(true);
            // Steps run in this order: turret rotation, walking, attack distance, attack, prop
            // use, skill use, then the remote-control mode. Each step gets this controller so it
            // can call back into the helpers below.
            NewbieGuideStepList.Enqueue(new RotatingTurretGuide {BattleController = this});
            NewbieGuideStepList.Enqueue(new WalkingGuide {BattleController = this});
            NewbieGuideStepList.Enqueue(new AttackDistanceGuide {BattleController = this});
            NewbieGuideStepList.Enqueue(new AttackGuide {BattleController = this});
            NewbieGuideStepList.Enqueue(new UseDaoJvGuide {BattleController = this});
            NewbieGuideStepList.Enqueue(new UseSkillGuide {BattleController = this});
            NewbieGuideStepList.Enqueue(new ModeOperationGuide {BattleController = this});
            // Peek leaves the first step at the head of the queue. Nothing in this class dequeues
            // it, so the queue still holds all seven steps after Init.
            _currentGuideStep = NewbieGuideStepList.Peek();
            _currentGuideStep.Begining();
        }
    }


    /// <summary>
    /// Shows or hides the vote result panel that Init found. Init must have run first.
    /// </summary>
    public void SetDadePiaoliangVisible(bool b) {
        _tfDadepiaoliang.gameObject.SetActive(b);
    }

    /// <summary>
    /// Turns off the skill button's collider so taps do nothing, and blanks the remaining-use
    /// count. The button stays visible.
    /// </summary>
    public void SetSkillAttack() {
        BtnSkillAttack.GetComponent<BoxCollider2D>().enabled = false;
        BtnSkillAttackCount.text = string.Empty;
    }


    #region 阶段进度条

    /// <summary>
    /// Writes the value straight to the NGUI progress bar, whose value runs from 0 to 1. For
    /// example, 0.5 fills the bar halfway.
    /// </summary>
    public void SetProgressValue(float f) {
        _progressBar.value = f;
    }

    #endregion

    #region 第二阶段攻击引导用到的方法

    /// <summary>
    /// Fires one shot from the robot at the local player's tank. The shot starts at the robot's
    /// first fire position, so the robot's fire position list must not be empty. The target is
    /// where the player's container is at the moment of the call.
    /// </summary>
    public void AimUser(UserBattleBaseInfo robotUser, int skillID) {
        var fireParamInfo = new FireParamInfo();
        fireParamInfo.FirePos = robotUser.TransformFirePositionList.FirstOrDefault().position;
        fireParamInfo.FireTargetPos = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController
            .PlayerContainer.position;
        fireParamInfo.FireBarrelIndex = 1;
        fireParamInfo.FireSkill = skillID;
        // Each call uses a new GUID, so repeated robot shots never share a shot id.
        fireParamInfo.ShotID = System.Guid.NewGuid().ToString();
        fireParamInfo.FireUserID = robotUser.UserID;
        fireParamInfo.MissileFireParamInfoList = new List<MissileFireParamInfo>();
        // With a count of 1 the loop runs once. The single missile gets MissileParam1 = 1 and
        // MissileParam2 = 2, and it tracks the local player's UID.
        byte _shootMissileNumber = 1; // shootMissileNumber
        for (var i = 0; i < _shootMissileNumber; i++) {
            MissileFireParamInfo missileFireParamInfo = new MissileFireParamInfo();
            missileFireParamInfo.IsAimedUser = true;
            missileFireParamInfo.AimedPos = fireParamInfo.FireTargetPos;
            missileFireParamInfo.TrackedUserID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
            missileFireParamInfo.MissileParam1 = i + 1;
            missileFireParamInfo.MissileParam2 = i + 2;
            missileFireParamInfo.FireBarrelIndex = 1;
            fireParamInfo.MissileFireParamInfoList.Add(missileFireParamInfo);
        }

        // The shot goes through the same OnUserFire entry as a normal fire. After that an attack
        // effect is added at the robot's id.
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUserFire(fireParamInfo, 1, 1);
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankAttackEffectController.AddAttackEffect(
            robotUser.UserID, 400);
    }

    #endregion

    #region 第三阶段道具使用引导用到的方法

    /// <summary>
    /// Cross-fades the progress description to a new text. The main label tweens out while the
    /// second label is reset, given str and tweened in. Half a second later setDes moves the text
    /// to the main label and hides the second one. Calls less than 0.5 s apart each start their own
    /// setDes coroutine, and each one writes its own text when it finishes.
    /// </summary>
    public void SetPrograssDes(string str) {
        TpProgressBarDes.PlayForward();
        TaProgressBarDes.PlayForward();
        TpProgressBarDes2.ResetToBeginning();
        TaProgressBarDes2.ResetToBeginning();

        _progressBarDes2.gameObject.SetActive(true);
        _progressBarDes2.text = str;

        TpProgressBarDes2.PlayForward();
        TaProgressBarDes2.PlayForward();

        StartCoroutine(setDes(str));
    }

    IEnumerator setDes(string str) {
        yield return new WaitForSeconds(0.5f);
        // Resetting the main label's tweens and then disabling them leaves the label at its start
        // position and alpha. This makes it show str in place of the second label.
        TpProgressBarDes.ResetToBeginning();
        TaProgressBarDes.ResetToBeginning();
        _progressBarDes.text = str;

        TpProgressBarDes.enabled = false;
        TaProgressBarDes.enabled = false;

        _progressBarDes2.gameObject.SetActive(false);
    }

    #endregion

    #region 第三阶段使用技能引导用到的方法

    /// <summary>
    /// The flag b goes straight to IsAllawMove, so true allows movement and false blocks it.
    /// Whatever b is, the tank's action mode is set to stop and its target speed to 0, which halts
    /// any movement already in progress.
    /// </summary>
    public void TankCannotMove(bool b) {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankMoveController.IsAllawMove = b;
        GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.CurrentTankStatusInfo.TankActionMode =
            TankActionMode.Mode1_Stop;
        GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.CurrentTankStatusInfo.MoveSpeedTo = 0;
    }

    #endregion

    #region 第三四阶段显示隐藏其他坦克

    /// <summary>
    /// Passes the uid on to the battle controller, which decides which other tanks to show or hide.
    /// </summary>
    public void ShowOrHideOtherTank(long uid) {
        GameSystem.Instance.CurGameLevelInfo.BattleController.HideOrShowOtherPlayerTank(uid);
    }

    #endregion

    #region 第二阶段引导显示不同的方位提示

    /// <summary>
    /// Hides all three attack hints and the remote-control circle first, so at most one hint is
    /// visible afterwards. An enum value with no case leaves everything hidden. The ControlMode
    /// parent is only ever turned on here, never off.
    /// </summary>
    public void ShowGuideTipCirle(GuideTipCirle cirle) {
        _tranCommonFireTip.gameObject.SetActive(false);
        _tranSkillFireTip.gameObject.SetActive(false);
        _tranUseDaojvTip.gameObject.SetActive(false);
        _tfControlModel.Find("ControlModeCirleObj").gameObject.SetActive(false);

        switch (cirle) {
            case GuideTipCirle.Attack:
                _tranCommonFireTip.gameObject.SetActive(true);
                break;
            case GuideTipCirle.DaoJv:
                _tranUseDaojvTip.gameObject.SetActive(true);
                break;
            case GuideTipCirle.SkillAttack:
                _tranSkillFireTip.gameObject.SetActive(true);
                break;
            case GuideTipCirle.RemoteControl:
                _tfControlModel.gameObject.SetActive(true);
                _tfControlModel.Find("ControlModeCirleObj").gameObject.SetActive(true);
                break;
        }
    }

    #endregion

    #region 第二阶段机器人自动瞄准我方玩家坦克

    /// <summary>
    /// Scripted robot attack for the attack-guide stage. Timeline: 0.5 s wait, robot aims at the
    /// player, 1 s wait, robot fires, the player's HP is set to 100 of 500, then 1.5 s later the
    /// tips window appears. The robot must exist in both the battle controller and the manager's
    /// UserTeamList with at least one matched skill, because its first skill is used without
    /// checks.
    /// </summary>
    public IEnumerator RoboaAimUser(long rId) {
        UserBattleBaseInfo robotUser = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(rId);
        yield return new WaitForSeconds(0.5f);
        ScRobotFollowAimTarget robotAimUser = new ScRobotFollowAimTarget();
        robotAimUser.AimedUid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
        robotAimUser.RobotUid = robotUser.UserID;
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnRobotAimUser(robotAimUser.RobotUid,
            robotAimUser.AimedUid);
        yield return new WaitForSeconds(1);
        AimUser(robotUser,
            GameSystem.Instance.NewbieGuideManager.UserTeamList.Find(p => p.UserID == rId)
                .MatchedUserSkillInfoList[0].SkillID);
        // The HUD and the fighter status are both forced to 100 HP, whatever damage the shot would
        // have done.
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateBattlePlayerHPInfo(100, 500);
        GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.FighterStatus.UserPropsInfo.CurrentHP = 100;
        yield return new WaitForSeconds(1.5f);
        _tipsWindow.gameObject.SetActive(true);
        _tipWindowDes.text = "Newbie_TipsWindow10".Translate();
        // EventDelegate.Set replaces any earlier handlers on the Next button. Clicking it
        // therefore only runs this prop-guide setup: it shows the prop hint, hides the window,
        // shows the attack UI with the skill button hidden and the plain attack button disabled,
        // opens the prop list and updates the progress text.
        EventDelegate.Set(_tipsWindowNextStep.onClick, () => {
            ShowGuideTipCirle(GuideTipCirle.DaoJv);
            _tipsWindow.gameObject.SetActive(false);
            // 道具的引导分为三个步骤，第一步，设置道具的可用性
            AttackControllerUI.gameObject.SetActive(true);
            BtnSkillAttack.gameObject.SetActive(false);
            BtnAttack.GetComponent<BoxCollider2D>().enabled = false;
            DaoJvContainer.gameObject.SetActive(true);
            // 引导条的进度控制
            SetPrograssDes("Newbie_ProgressBar6".Translate());
        });
    }

    #endregion

    #region 第四阶段机器人停下来，进入使用技能的阶段

    /// <summary>
    /// One-shot guard. Nothing in this class sets it back to true, and Init does not reset it, so
    /// GoToUseSkill ends a step at most once per component instance.
    /// </summary>
    bool _canGoToUseSkill = true;

    /// <summary>
    /// After 0.5 s, ends the current guide step held by the manager's tutorial controller. Later
    /// calls wait and then do nothing.
    /// </summary>
    public IEnumerator GoToUseSkill() {
        yield return new WaitForSeconds(0.5f);
        if (_canGoToUseSkill) {
            _canGoToUseSkill = false;
            GameSystem.Instance.NewbieGuideManager.NewbieGuideBattleController.CurrentGuideStep.End();
        }
    }

    #endregion

    #region 第四阶段进入使用道具的引导

    /// <summary>
    /// Runs a prop use for the tutorial locally. First it reports a successful use with fixed
    /// values. Then it looks up the item template by the equipped prop's id, and that template's
    /// skill, and broadcasts the skill as a player effect. Both lookups must find a match, because
    /// their results are used without null checks.
    /// </summary>
    public IEnumerator GuideOnUseDaojv(UIDaojvItemInfo uiDaojvItemInfo) {
        #region 广播事件以及用达到的机制数据结构

        ScUseDaoJv userDaoJv = new ScUseDaoJv();
        int ResultCode = 1;
        bool IsSuccess = true;
        int DaojvTemplateID = 1001;
        int DaojvRemainCount = 1;

        GameSystem.Instance.CurGameLevelInfo.BattleController.OnCurrentUserUseDaojv(IsSuccess, ResultCode,
            DaojvTemplateID, DaojvRemainCount);

        PlayerUseEffectInfo userEffectInfo = new PlayerUseEffectInfo();
        var daojvTemplate = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(p =>
            p.id == uiDaojvItemInfo.EquippedPropInfo.PropID);
        var skillTemplate =
            GameSystem.Instance.ResourseManager.BaseData.t_tank_skill_templete_List.Find(p =>
                p.id == daojvTemplate.skill);
        userEffectInfo.UserID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
        userEffectInfo.SkillID = skillTemplate.id;
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnPlayerUseEffect(userEffectInfo);

        // The skill's buff_id is a string parsed as an int. A parse failure or any other exception
        // is logged and swallowed, so the HP part below still runs. The buff expires 10 s after
        // the server's current time.
        try {
            var curPlayer = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController;
            curPlayer.OnUserGetBuff(curPlayer.FighterStatus.UserID, int.Parse(skillTemplate.buff_id),
                GameSystem.Instance.SyncTimeManager.ServerTimeNow.AddSeconds(10));
        }
        catch (System.Exception exc) {
            Logger.LogError("上buff失败：" + exc.Message);
        }

        #endregion

        #region 自身技能使用所达到的效果

        Dictionary<long, Dictionary<FighterPropsType, FighterInfoModel>> FighterPropsDic =
            new Dictionary<long, Dictionary<FighterPropsType, FighterInfoModel>>();
        Dictionary<FighterPropsType, FighterInfoModel> propsDic = new Dictionary<FighterPropsType, FighterInfoModel>();
        long userID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
        FighterPropsType fighterPropsType = FighterPropsType.HPCurrent;
        FighterInfoModel model = new FighterInfoModel();
        // Heals 300 capped at HPMax. For example, current 100 with max 500 gives 400, and current
        // 300 gives 600, which is capped to 500.
        var hp = GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserPropsInfo.CurrentHP + 300;
        model.Value = hp > GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserPropsInfo.HPMax
            ? GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserPropsInfo.HPMax
            : hp;
        model.SourceUID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
        propsDic.Add(fighterPropsType, model);
        FighterPropsDic.Add(userID, propsDic);
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUpdateFighterInfoNewbieGuide(FighterPropsDic);
        // After 2 s, HP is set to full. Both dictionaries are cleared before being refilled,
        // because adding the same keys again without Clear would throw.
        yield return new WaitForSeconds(2f);
        FighterPropsDic.Clear();
        propsDic.Clear();
        model = new FighterInfoModel();
        model.Value = GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserPropsInfo.HPMax;
        model.SourceUID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
        propsDic.Add(fighterPropsType, model);
        FighterPropsDic.Add(userID, propsDic);
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUpdateFighterInfoNewbieGuide(FighterPropsDic);

        #endregion

        yield return new WaitForEndOfFrame();
    }

    #endregion

    #region 第四阶段遥控模式下向机器人发射导弹

    /// <summary>
    /// Shows the left or right remote-control pointer and the matching aim point on the map. The
    /// match ignores case, so "Left" and "LEFT" both work. Any other string hides both pointers and
    /// shows no aim point.
    /// </summary>
    public void ShowModeOperation(string directrion) {
        _tfPointLeft.gameObject.SetActive(false);
        _tfPointRight.gameObject.SetActive(false);
        switch (directrion.ToLower()) {
            case "left":
                _tfPointLeft.gameObject.SetActive(true);
                GameSystem.Instance.NewbieGuideManager.NewbieGuideBattleMapController.ShowAimPoint(
                    NewbieGuideAimPoint.ModeOperationLeft);
                break;
            case "right":
                _tfPointRight.gameObject.SetActive(true);
                GameSystem.Instance.NewbieGuideManager.NewbieGuideBattleMapController.ShowAimPoint(
                    NewbieGuideAimPoint.ModeOperationRight);
                break;
        }
    }

    #endregion

    #region 机器人自动移动目标点，在机器人移动过程中环视玩家坦克

    /// <summary>
    /// Loop flag for RoboatMoveOrAimUser. It is checked only at the top of each cycle, so clearing
    /// it lets the current cycle finish first.
    /// </summary>
    public bool IsMoveOrAimUser = true;

    /// <summary>
    /// Loops the robot between two fixed points. Each cycle does: 0.5 s wait, move for 4 s, stop, 1
    /// s wait, aim at the player, 2 s wait, fire, 1 s wait, then take 1 HP off the player. A full
    /// cycle lasts about 8.5 s. The robot is looked up again in every cycle, and it must have a
    /// UserTeamList entry with at least one skill.
    /// </summary>
    public IEnumerator RoboatMoveOrAimUser(long rid) {
        Vector3 target1 = new Vector3(48f, 0F, -60f);
        Vector3 target2 = new Vector3(48f, 0F, -100f);
        Vector3 curTarget = target1;
        while (IsMoveOrAimUser) {
            yield return new WaitForSeconds(0.5f);
            UserBattleBaseInfo robotUser = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(rid);
            #region 机械人移动到指定位置

            List<Vector3> vec = new List<Vector3>();
            vec.Add(robotUser.PlayerContainer.position);
            vec.Add(curTarget);
            // The target is swapped after being added to the path, so the first cycle goes to
            // target1, the second to target2, and so on. Each path has two points: the robot's
            // current position and the target.
            if (curTarget == target1) {
                curTarget = target2;
            }
            else {
                curTarget = target1;
            }

            GameSystem.Instance.CurGameLevelInfo.BattleController.OnRobotMove(rid, 1000, vec);

            #endregion

            #region 4 s后机器人停止，调整炮塔

            yield return new WaitForSeconds(4f);
            ScRobotStopMove scRobotStopMove = new ScRobotStopMove();
            scRobotStopMove.UID = robotUser.UserID;
            scRobotStopMove.TankPos = robotUser.PlayerContainer.position;
            // Forward directions are sent as points 1000 units along the local z axis of the
            // turret and of the hull.
            scRobotStopMove.TankTurretForwardPos = robotUser.TankTurretContainer.TransformPoint(0, 0, 1000);
            scRobotStopMove.TankBottomForwardPos = robotUser.PlayerContainer.TransformPoint(0, 0, 1000);
            GameSystem.Instance.CurGameLevelInfo.BattleController.OnRobotStopMove(scRobotStopMove);

            #endregion

            #region 达到目标后机器人调整炮筒为瞄准玩家

            yield return new WaitForSeconds(1f);
            ScRobotFollowAimTarget robotAimUser = new ScRobotFollowAimTarget();
            robotAimUser.AimedUid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
            robotAimUser.RobotUid = robotUser.UserID;
            GameSystem.Instance.CurGameLevelInfo.BattleController.OnRobotAimUser(robotAimUser.RobotUid,
                robotAimUser.AimedUid);

            #endregion

            #region 机器人开火

            yield return new WaitForSeconds(2f);
            int skillID = GameSystem.Instance.NewbieGuideManager.UserTeamList.Find(p => p.UserID == rid)
                .MatchedUserSkillInfoList[0].SkillID;
            AimUser(robotUser, skillID);
            yield return new WaitForSeconds(1f);
            // The player loses exactly 1 HP per cycle, whatever the shot's damage. The HUD is then
            // redrawn with a max of 500.
            GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.FighterStatus.UserPropsInfo
                .CurrentHP--;
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateBattlePlayerHPInfo(
                GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.FighterStatus.UserPropsInfo
                    .CurrentHP,
                500);

            #endregion
        }
    }

    #endregion

    #region 第四阶段战斗过程

    #region 第四阶段战斗过程胜利后界面继续按钮的显示隐藏

    /// <summary>
    /// Shows or hides the continue button shown after the tutorial battle is won. Init hides it
    /// first.
    /// </summary>
    public void SetNewbieGuideContinue(bool b) {
        _tfGuideBattleContinue.gameObject.SetActive(b);
    }

    #endregion

    #endregion

    #region 第四阶段进入得票量页面

    /// <summary>
    /// Assigned in Init before its first use. It backs the icon sprite chosen for the language and
    /// SetDadePiaoliangVisible.
    /// </summary>
    private Transform _tfDadepiaoliang;

    #endregion
}
