using System;

/// <summary>
/// One piece of robot AI work. Its manager ticks it while it is running and not complete, and
/// drops it once it is complete.
/// </summary>
public interface IAI
{
    #region method

    void Begin();

    void Update();

    void FixedUpdate();

    #endregion

    #region attribute

    bool IsComplate { get; }

    bool IsRunning { get; }

    /// <summary>
    /// Called once when the work completes, with the work itself.
    /// </summary>
    Action<IAI> OnComplate { get; set; }

    #endregion
}
