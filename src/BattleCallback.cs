/*
 * Base for callbacks run through BattleCallbackLobbyManager: queued by default, and OnComplete
 * removes this entry from the manager and runs the manager's next pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleCallback : IBattleCallback
{
    #region method
    
    #region IBattleCallback 成员

    public virtual bool IsQueue()
    {
        return true;
    }

    public virtual void Execute()
    {
        
    }

    public virtual void OnComplete()
    {
        GameSystem.Instance.BattleCallbackLobbyManager.Remove(this);
        GameSystem.Instance.BattleCallbackLobbyManager.Execute();
    }

    #endregion

    #endregion
}
