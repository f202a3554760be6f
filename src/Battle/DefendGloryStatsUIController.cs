/*
 * Drives the defense-mode stats panel. InitUI finds the child widgets by path and hides the
 * under-attack tip. Each remaining-time update also shows or hides the next-wave countdown. Base
 * HP is set as a bar plus text, and each attack push shows the tip for two seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 守卫荣耀的统计面板：基地的生命、基地被攻击的提示和下一波怪物的倒计时
/// </summary>
public class DefendGloryStatsUIController : BattleStatsUIBase
{
    #region field attribute

    /// <summary>
    /// 基地被攻击提示显示的秒数
    /// </summary>
    private const float AttackedTipSecconds = 2f;

    private UIProgressBar _pbBasementHealth;
    private UILabel _lblBasementHealth;
    private Transform _tfBasementAttacked;
    private UILabel _lblNextWave;

    #endregion

    #region method

    public override void InitUI()
    {
        base.InitUI();
        // Paths are fixed; a missing child makes Find return null and the GetComponent call throw
        // here.
        LblCountdown = transform.Find("LblCountdown").GetComponent<UILabel>();
        _pbBasementHealth = transform.Find("Basement/Progress").GetComponent<UIProgressBar>();
        _lblBasementHealth = _pbBasementHealth.transform.Find("value").GetComponent<UILabel>();
        _tfBasementAttacked = transform.Find("Basement/SpriteAttacked");
        // The tip starts hidden and only the coroutine below shows it.
        _tfBasementAttacked.gameObject.SetActive(false);
        _lblNextWave = transform.Find("LblNextWave").GetComponent<UILabel>();
    }

    /// <summary>
    /// 战斗剩余时间之外，显示下一波怪物到达的倒计时，没有下一波时隐藏
    /// </summary>
    public override void UpdateGameRemainTime()
    {
        base.UpdateGameRemainTime();
        int remainSeconds;
        // The wave manager fills the seconds until the next wave; a null result means no wave is
        // left.
        DefenseWaveTimeInfo nextWave = GameSystem.Instance.CurGameLevelInfo.DefenseWaveManager.GetNextWave(out remainSeconds);
        // The label's visibility follows whether a next wave exists on every update, so it hides
        // itself after the last wave.
        _lblNextWave.gameObject.SetActive(nextWave != null);
        if (nextWave != null)
        {
            _lblNextWave.text = string.Format("DefenseNextWave".Translate(), nextWave.WaveIndex, remainSeconds);
        }
    }

    public void SetBasementHealthProgress(int curHP, int maxHP)
    {
        // Float division gives the bar's 0–1 fill, e.g. 750 of 1000 HP fills 0.75 and shows
        // "750/1000".
        _pbBasementHealth.value = (float)curHP / maxHP;
        _lblBasementHealth.text = curHP + "/" + maxHP;
    }

    /// <summary>
    /// 基地被攻击时显示提示
    /// </summary>
    public void PushMessageBasementAttacked()
    {
        // Stopping the running tip first means a new attack restarts the full two seconds instead
        // of an older coroutine hiding the tip early.
        StopAllCoroutines();
        StartCoroutine(showBasementAttacked());
    }

    private IEnumerator showBasementAttacked()
    {
        _tfBasementAttacked.gameObject.SetActive(true);
        yield return new WaitForSeconds(AttackedTipSecconds);
        _tfBasementAttacked.gameObject.SetActive(false);
    }

    #endregion
}
