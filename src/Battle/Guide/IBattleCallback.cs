/// <summary>
/// Something to do in the lobby after a battle, run by BattleCallbackLobbyManager.
/// </summary>
public interface IBattleCallback
{
    /// <summary>
    /// True when it must wait for the callbacks queued before it.
    /// </summary>
    bool IsQueue();

    void Execute();

    /// <summary>
    /// Called when the callback is done, so the next queued one can run.
    /// </summary>
    void OnComplete();
}
