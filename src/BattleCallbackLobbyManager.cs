/*
 * Holds pending lobby callbacks and runs them in passes. Each Execute runs every non-queued entry,
 * then starts only the first queued one. Queued entries therefore run one at a time, each
 * completion triggering the next pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BattleCallbackLobbyManager 
{
    #region field attribute

    private List<IBattleCallback> _battleCallBackLobbyList = new List<IBattleCallback>();

    #endregion

    #region method

    public void Execute()
    {
        List<IBattleCallback> unQueueBattleCallbackList = _battleCallBackLobbyList.FindAll(p => !p.IsQueue());
        // Walks the filtered list backward, so non-queued callbacks run in reverse order of
        // addition.
        for (int i = unQueueBattleCallbackList.Count - 1; i >= 0; i--)
        {
            unQueueBattleCallbackList[i].Execute();
        }

        IBattleCallback queueBattleCallback = _battleCallBackLobbyList.Find(p => p.IsQueue());

        if (queueBattleCallback != null)
            queueBattleCallback.Execute();
    }

    public void Add(IBattleCallback battleCallback)
    {
        _battleCallBackLobbyList.Add(battleCallback);
    }

    public void Remove(IBattleCallback battleCallback)
    {
        if (_battleCallBackLobbyList.Contains(battleCallback))
        {
            _battleCallBackLobbyList.Remove(battleCallback);
        }
    }

    #endregion
}
