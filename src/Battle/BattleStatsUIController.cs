/*
 * Picks the stats panel for the current match mode by attaching a flag, guard glory or plain panel
 * component to the matching child, then initialises it. It shows both teams' kill counts and
 * refreshes the chosen panel's countdown every frame. InitUI must run before Update, which calls
 * the panel without a null check.
 */
using UnityEngine;

/// <summary>
/// 战斗统计面板：按模式挂上对应的面板（夺旗、守卫荣耀、其他模式），显示双方击杀数
/// </summary>
public class BattleStatsUIController : MonoBehaviour
{
    #region field attribute

    private BattleStatsUIBase _statsUIController;
    private UILabel _lblOwnKill;
    private UILabel _lblEnemyKill;

    public BattleStatsUIBase StatsUIController
    {
        get { return _statsUIController; }
    }

    #endregion

    #region method

    public void InitUI()
    {
        switch (GameSystem.Instance.CurGameLevelInfo.MatchMode)
        {
            case MatchMode.GetFlagMatch:
                _statsUIController = transform.Find("ZhanQi").gameObject.AddComponent<ZhanQiStatsUIController>();
                break;
            case MatchMode.GuardGlory:
                _statsUIController = transform.Find("DefendGlory").gameObject.AddComponent<DefendGloryStatsUIController>();
                break;
            default:
                _statsUIController = transform.Find("Normal").gameObject.AddComponent<BattleStatsUIBase>();
                // Only the plain panel has its countdown label assigned here; without a label
                // UpdateGameRemainTime skips the text.
                _statsUIController.LblCountdown = _statsUIController.transform.Find("LblCountdown").GetComponent<UILabel>();
                break;
        }
        _statsUIController.InitUI();

        _lblOwnKill = transform.Find("KillCount/LabelOwn").GetComponent<UILabel>();
        _lblEnemyKill = transform.Find("KillCount/LabelEnemy").GetComponent<UILabel>();
        // Kill labels start at 0 and 0 until the server sends counts.
        SetKillNumber(0, 0);
    }

    /// <summary>
    /// 本方和敌方的击杀数
    /// </summary>
    public void SetKillNumber(int ownKillNumber, int enemyKillNumber)
    {
        _lblOwnKill.text = ownKillNumber.ToString();
        _lblEnemyKill.text = enemyKillNumber.ToString();
    }

    private void Update()
    {
        _statsUIController.UpdateGameRemainTime();
    }

    #endregion
}
