using UnityEngine;

/// <summary>
/// 大厅各界面的基类：由主菜单初始化（OnInitMenu），NavigateTo 切换到本界面，
/// 切换时主菜单调用离开界面的 OnNavigatedFrom 和进入界面的 OnNavigatedTo
/// </summary>
public abstract class LobbyMenuBase : MonoBehaviour
{
    #region field attribute

    private WaitLoadingTask _waitLoadingTask;

    /// <summary>
    /// 等待服务器应答时的等待界面
    /// </summary>
    public WaitLoadingTask WaitLoadingTask
    {
        get { return _waitLoadingTask ?? (_waitLoadingTask = new WaitLoadingTask()); }
    }

    #endregion

    #region method

    /// <summary>
    /// 主菜单初始化时调用一次；界面在切换到它之前是隐藏的
    /// </summary>
    public virtual void OnInitMenu()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 切换到本界面（记入主菜单的返回栈）
    /// </summary>
    public void NavigateTo()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.NavigateTo(this);
    }

    /// <summary>
    /// 成为当前界面时显示出来
    /// </summary>
    public virtual void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 离开本界面时隐藏
    /// </summary>
    public virtual void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        gameObject.SetActive(false);
    }

    #endregion
}
