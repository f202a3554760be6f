/*
 * Handles the aim button and the fire buttons. Init sets normal aim, makes a click toggle between
 * normal and medium aim, and wires the common-attack and skill buttons to Fire. Dragging the aim
 * button changes the turret's target rotation and syncs the tank action, and releasing it stops
 * the turret. Fire builds a FireParamInfo from the first fire position and the point getAimedPos
 * picks, then sends it through the network proxy.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 瞄准按钮：点击在普通瞄准和中距离瞄准之间切换，按住左右拖动转炮塔；攻击按钮和技能按钮向瞄准的目标开火
/// </summary>
public class TankAimController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 普通攻击不是技能，开火的技能编号为 0
    /// </summary>
    private const int CommonAttackSkillID = 0;

    /// <summary>
    /// 普通瞄准时，炮塔朝向两侧多少度以内的敌方单位会被瞄准
    /// </summary>
    private const float NormalAimAngle = 15f;

    private AimMode _currentAimMode;

    public AimMode CurrentAimMode
    {
        get { return _currentAimMode; }
        set { _currentAimMode = value; }
    }

    #endregion

    #region method

    public void Init()
    {
        _currentAimMode = AimMode.NormalAim;
        // The click handler is assigned with =, which replaces any handler already on the button,
        // while the fire buttons add theirs with +=.
        UIEventListener.Get(gameObject).onClick = go =>
        {
            _currentAimMode = _currentAimMode == AimMode.NormalAim ? AimMode.MediumAim : AimMode.NormalAim;
        };

        Transform skillContainer = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AttackControlsUI.Find("Bg/SkillContainer");
        UIEventListener.Get(skillContainer.Find("BtnCommonAttack").gameObject).onClick += go => Fire(CommonAttackSkillID);
        // 技能按钮放的是当前玩家这场战斗得到的第一个技能
        UIEventListener.Get(skillContainer.Find("BtnSkill").gameObject).onClick += go => Fire(GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.UserSkillList[0].SkillID);
    }

    /// <summary>
    /// NGUI：松开时炮塔停在它现在的角度，并同步
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.StopTurretRotate();
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankMoveController.SyncTankAction();
        }
    }

    /// <summary>
    /// NGUI：左右拖动一个像素，炮塔要转到的角度转一度（炮塔按炮塔旋转速度转过去），并同步
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        // Only the horizontal part of the drag counts; vertical movement leaves the turret alone.
        GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.CurrentTankStatusInfo.TurretYRotateSpeedTo += delta.x;
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankMoveController.SyncTankAction();
    }

    /// <summary>
    /// 从第一个开火位置向瞄准的点开火（1000）；服务器的应答播放这一炮（OnUserFire）
    /// </summary>
    public void Fire(int skillID)
    {
        CurrentPlayerBattleController player = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController;
        FireParamInfo fireParamInfo = new FireParamInfo();
        fireParamInfo.FirePos = player.TransformFirePositionList.First().position;
        fireParamInfo.FireTargetPos = getAimedPos(player);
        fireParamInfo.FireBarrelIndex = 1;
        fireParamInfo.FireSkill = skillID;
        // A fresh GUID string gives each shot its own ShotID.
        fireParamInfo.ShotID = System.Guid.NewGuid().ToString();
        fireParamInfo.FireUserID = player.UserID;
        GameSystem.Instance.NetworkProxy.Fire(fireParamInfo);
    }

    /// <summary>
    /// 瞄准的点：炮塔正前方射程处。普通瞄准时，射程内离炮塔朝向 NormalAimAngle 度以内最近的敌方
    /// 单位被瞄准；中距离瞄准时只按炮塔的朝向
    /// </summary>
    private Vector3 getAimedPos(UserBattleBaseInfo player)
    {
        Transform turret = player.TankTurretContainer;
        int attackDistance = player.FighterStatus.UserPropsInfo.AttackDistance;
        UserBattleBaseInfo aimedPlayer = null;
        if (_currentAimMode == AimMode.NormalAim)
        {
            // Keeps enemies within attackDistance and within NormalAimAngle of the turret's
            // forward, and the nearest one wins. For example, with range 20 and two enemies 10°
            // off at 8 and 12 units, the one at 8 is aimed. Vector3.Angle has no sign, so 15° on
            // either side counts.
            aimedPlayer = GameSystem.Instance.CurGameLevelInfo.BattleController.GetEnemyPlayerList()
                .Where(p => Vector3.Distance(turret.position, p.PlayerContainer.position) <= attackDistance
                            && Vector3.Angle(turret.forward, p.PlayerContainer.position - turret.position) <= NormalAimAngle)
                .OrderBy(p => Vector3.Distance(turret.position, p.PlayerContainer.position)).FirstOrDefault();
        }
        // With no enemy picked, or in medium aim, the point lies attackDistance units along the
        // turret's forward, including its vertical part.
        return aimedPlayer ? aimedPlayer.PlayerContainer.position : turret.position + turret.forward * attackDistance;
    }

    #endregion
}
