/*
 * Waiting overlay: BeginLoading shows it at once or after 0.5 seconds, EndLoading hides it, and a
 * counter ties each delayed show to the call that started it.
 */
using UnityEngine;

/// <summary>
/// 等待服务器应答时盖在界面上的等待界面
/// </summary>
public class UIWaitLoadingController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 不立即显示时，等这么久应答还没到才显示
    /// </summary>
    private const float DelayShowSeconds = 0.5f;

    private bool _isLoading;
    private int _loadingIndex;

    #endregion

    #region method

    /// <summary>
    /// 初始为未在等待
    /// </summary>
    public void Init()
    {
        _isLoading = false;
        _loadingIndex = 0;
    }

    public void BeginLoading(bool isShowImmediately)
    {
        _isLoading = true;
        // Each call takes a new number, and a delayed show fires only if no later BeginLoading
        // came and EndLoading was not called. For example, Begin, End, Begin within 0.5 s shows
        // the overlay once, from the second call's timer.
        int loadingIndex = ++_loadingIndex;
        if (isShowImmediately)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // 界面隐藏时自己的延时不会执行，借用 GameBaseController 延时
            GameSystem.Instance.GameBaseController.WaitCallBack(DelayShowSeconds, () =>
            {
                if (_isLoading && loadingIndex == _loadingIndex)
                {
                    gameObject.SetActive(true);
                }
            });
        }
    }

    public void EndLoading()
    {
        _isLoading = false;
        gameObject.SetActive(false);
    }

    #endregion
}
