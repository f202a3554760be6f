/*
 * Shows a pop-up with an achievement's name and description, then hides it after ShowSeconds.
 * Awake finds the labels and hides the object, so PopupAchievementWindow relies on Awake having
 * run first.
 */
using UnityEngine;

/// <summary>
/// 达成成就的提示：显示成就名和说明，几秒后自动隐藏
/// </summary>
public class AchievementTipController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 提示显示的秒数
    /// </summary>
    private const float ShowSeconds = 3f;

    private UILabel _lblName;
    private UILabel _lblDescription;

    #endregion

    #region unity

    private void Awake()
    {
        _lblName = transform.Find("Window/LblName").GetComponent<UILabel>();
        _lblDescription = transform.Find("Window/LblDescription").GetComponent<UILabel>();
        gameObject.SetActive(false);
    }

    #endregion

    #region method

    public void PopupAchievementWindow(string achievementName, string achievementDescription)
    {
        gameObject.SetActive(true);

        _lblName.text = achievementName;
        _lblDescription.text = achievementDescription;

        // Cancelling first restarts the timer. A second pop-up within three seconds then stays for
        // the full time instead of hiding early.
        CancelInvoke("hideWindow");
        Invoke("hideWindow", ShowSeconds);
    }

    private void hideWindow()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
