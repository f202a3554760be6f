/*
 * Shows a skill's missiles on the client. Fire starts one coroutine per MissileFireParamInfo on
 * the BattleController. Each coroutine creates a bare GameObject under BulletContainer at the fire
 * position, moves it at 40 units per second toward its target, and destroys it on arrival. The
 * skill ID only names the objects and is exposed through SkillID.
 */
using System.Collections;
using Net.Model;
using UnityEngine;

/// <summary>
/// 单位在这场战斗里得到的一个技能：开火时除普通的炮弹外，每枚导弹从开火位置飞向跟踪的玩家或瞄准的点，到达后消失
/// </summary>
public class TankSkill : ISkill
{
    /// <summary>
    /// 导弹的飞行速度（单位每秒）
    /// </summary>
    private const float MissileSpeed = 40f;

    private readonly int _skillID;

    public TankSkill(int skillID)
    {
        _skillID = skillID;
    }

    public int SkillID
    {
        get { return _skillID; }
    }

    public void Fire(FireParamInfo fireParamInfo)
    {
        foreach (MissileFireParamInfo missileParam in fireParamInfo.MissileFireParamInfoList)
        {
            // The coroutines run on the BattleController, not on a unit, so they stop if that
            // controller is disabled or destroyed. An empty missile list starts nothing.
            GameSystem.Instance.CurGameLevelInfo.BattleController.StartCoroutine(missileFlight(fireParamInfo.FirePos, missileParam));
        }
    }

    /// <summary>
    /// 跟踪玩家的导弹每帧飞向他现在的位置（他已不在战场时飞向最后的位置）
    /// </summary>
    private IEnumerator missileFlight(Vector3 firePos, MissileFireParamInfo missileParam)
    {
        BattleController battleController = GameSystem.Instance.CurGameLevelInfo.BattleController;
        Transform missile = new GameObject("Missile_" + _skillID).transform;
        missile.parent = battleController.BulletContainer;
        missile.position = firePos;
        Vector3 target = missileParam.AimedPos;
        do
        {
            // The wait comes first, so the missile only starts moving on the frame after it is
            // fired.
            yield return null;
            // A tracked user is looked up again every frame. If the lookup yields nothing, the
            // target stays at the last position seen, or at AimedPos if the user was never found.
            UserBattleBaseInfo trackedUser = missileParam.IsAimedUser ? battleController.GetPlayer(missileParam.TrackedUserID) : null;
            if (trackedUser)
            {
                target = trackedUser.PlayerContainer.position;
            }
            // MoveTowards never overshoots, so the position eventually equals the target exactly
            // and the loop can end. At 50 fps a missile covers 0.8 units per frame, so a fixed
            // point 20 units away takes 25 frames. A moving target ends the loop only once the
            // missile catches it.
            missile.position = Vector3.MoveTowards(missile.position, target, MissileSpeed * Time.deltaTime);
        }
        while (missile.position != target);
        Object.Destroy(missile.gameObject);
    }
}
