/*
 * Root of the lobby UI: Create instantiates it, registers it on UIController, sets the Lobby state
 * and initializes the main menu, while enabling and disabling the object starts the looping lobby
 * music and clears sounds.
 */
using UnityEngine;

/// <summary>
/// 大厅界面的根（UILobby 预设上的脚本），持有主菜单
/// </summary>
public class LobbyController : MonoBehaviour
{
    #region field attribute

    private MainMenuController _mainMenuController;

    public MainMenuController MainMenuController
    {
        get { return _mainMenuController; }
    }

    #endregion

    #region unity

    /// <summary>
    /// 进入（或战斗后回到）大厅时循环播放大厅音乐
    /// </summary>
    private void OnEnable()
    {
        GameSystem.Instance.SoundManager.Play(SoundManager.SoundMode.LobbyBGM, null, Vector3.zero, true);
    }

    /// <summary>
    /// 离开大厅时停掉大厅音乐（没有挂在发声对象上的声音）
    /// </summary>
    private void OnDisable()
    {
        GameSystem.Instance.SoundManager.ClearSound();
    }

    #endregion

    #region method

    /// <summary>
    /// 进入大厅：实例化大厅界面（UILobby 资源包的主资源），记到 UIController 上，
    /// 初始化主菜单（找到并初始化各个界面，显示开始菜单）
    /// </summary>
    public static LobbyController Create(Object uiLobbyAsset)
    {
        // The asset must be a GameObject prefab carrying LobbyController; the cast throws
        // otherwise.
        GameObject lobbyRoot = (GameObject)Instantiate(uiLobbyAsset);
        LobbyController lobbyController = lobbyRoot.GetComponent<LobbyController>();
        // 先记到 UIController 上，各界面初始化时已能通过 UIController 找到主菜单
        GameSystem.Instance.UIController.LobbyController = lobbyController;
        lobbyController._mainMenuController = lobbyRoot.transform.Find("MainMenu").GetComponent<MainMenuController>();
        // The state is set before Init, so menus initialized there already see Lobby.
        GameSystem.Instance.CurrentGameState = GameState.Lobby;
        lobbyController._mainMenuController.Init();
        // Notified only after the start menu has been navigated to.
        GameSystem.Instance.ExternalInteractionController.ExternalCaller.OnEnterLobby();
        Logger.Log("LobbyController: 进入大厅");
        return lobbyController;
    }

    #endregion
}
