/*
 * A popup for buying extra uses of one tank skill. Show remembers the skill template and opens the
 * window, and the buy button sends that template's id to the server and closes it. Init must run
 * first so both buttons are wired.
 */
using UnityEngine;
using Net.Model;

/// <summary>
/// 战斗中购买技能次数的窗口
/// </summary>
public class BattleBuyWindowController : MonoBehaviour
{
    #region field attribute

    private t_tank_skill_templete _skillTemplate;

    #endregion

    #region method

    public void Init()
    {
        EventDelegate.Set(transform.Find("BtnBuy").GetComponent<UIButton>().onClick, () =>
        {
            GameSystem.Instance.NetworkProxy.BuySkillCount(_skillTemplate.id);
            gameObject.SetActive(false);
        });
        EventDelegate.Set(transform.Find("BtnClose").GetComponent<UIButton>().onClick, () =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 打开窗口，购买这个技能的使用次数
    /// </summary>
    public void Show(t_tank_skill_templete skillTemplate)
    {
        _skillTemplate = skillTemplate;
        gameObject.SetActive(true);
    }

    #endregion
}
