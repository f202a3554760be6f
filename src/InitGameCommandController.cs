/*
 * Reads the saved GUI log setting and turns the GUI log on only when it equals 1.
 */
using UnityEngine;

public class InitGameCommandController
{
    public void InitGameCommand()
    {
        bool isEnableGuiLog = PlayerPrefs.GetInt("isEnableGUILog") == 1;
        GameSystem.Instance.GameBaseController.GUILogController.SetEnable(isEnableGuiLog);
    }
}
