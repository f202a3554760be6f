using System.Collections;
using UnityEngine;

/// <summary>
/// 守卫荣耀的统计面板：基地的生命和基地被攻击的提示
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

    #endregion

    #region method

    public override void InitUI()
    {
        base.InitUI();
        LblCountdown = transform.Find("LblCountdown").GetComponent<UILabel>();
        _pbBasementHealth = transform.Find("Basement/Progress").GetComponent<UIProgressBar>();
        _lblBasementHealth = _pbBasementHealth.transform.Find("value").GetComponent<UILabel>();
        _tfBasementAttacked = transform.Find("Basement/SpriteAttacked");
        _tfBasementAttacked.gameObject.SetActive(false);
    }

    public void SetBasementHealthProgress(int curHP, int maxHP)
    {
        _pbBasementHealth.value = (float)curHP / maxHP;
        _lblBasementHealth.text = curHP + "/" + maxHP;
    }

    /// <summary>
    /// 基地被攻击时显示提示
    /// </summary>
    public void PushMessageBasementAttacked()
    {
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
