/*
 * Shows timed battle messages on four labels found by child name. Init must run before any Show
 * call, because the labels stay null until then. Each Show call starts its own coroutine, so
 * several timers can run on one label at once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 战斗中的系统消息：几种样式的提示文字，显示一段时间后隐藏
/// </summary>
public class ShowMessageController : MonoBehaviour
{
    #region field attribute

    private UILabel _lblMessage1;
    private UILabel _lblMessage2;
    private UILabel _lblMessage3;
    private UILabel _lblMessage5;

    #endregion

    #region method

    public void Init()
    {
        _lblMessage1 = transform.Find("Message1").GetComponent<UILabel>();
        _lblMessage2 = transform.Find("Message2").GetComponent<UILabel>();
        _lblMessage3 = transform.Find("Message3").GetComponent<UILabel>();
        _lblMessage5 = transform.Find("Message5").GetComponent<UILabel>();
        _lblMessage1.gameObject.SetActive(false);
        _lblMessage2.gameObject.SetActive(false);
        _lblMessage3.gameObject.SetActive(false);
        _lblMessage5.gameObject.SetActive(false);
    }

    public void ShowMessage1(string message, float showSecconds)
    {
        StartCoroutine(showMessage(_lblMessage1, message, showSecconds));
    }

    public void ShowMessage2(string message, float showSecconds)
    {
        StartCoroutine(showMessage(_lblMessage2, message, showSecconds));
    }

    public void ShowMessage3(string message, float showSecconds)
    {
        StartCoroutine(showMessage(_lblMessage3, message, showSecconds));
    }

    /// <summary>
    /// 带数字的消息：message 里的 {0} 换成 number
    /// </summary>
    public void ShowMessage5(string message, int number, float showSecconds)
    {
        // Only one argument is passed, so string.Format throws a FormatException if message holds
        // any placeholder above {0}.
        StartCoroutine(showMessage(_lblMessage5, string.Format(message, number), showSecconds));
    }

    private IEnumerator showMessage(UILabel lblMessage, string message, float showSecconds)
    {
        lblMessage.text = message;
        lblMessage.gameObject.SetActive(true);
        // For example, A is shown for 3 s and B one second later for 3 s. When A's timer ends, the
        // label reads B, so it stays on until B's timer ends. If B's text equals A's, A's timer
        // hides it early.
        yield return new WaitForSeconds(showSecconds);
        // 期间又显示了新的消息时，由新的消息负责隐藏
        if (lblMessage.text == message)
        {
            lblMessage.gameObject.SetActive(false);
        }
    }

    #endregion
}
