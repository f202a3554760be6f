/// <summary>
/// Keeps the guide step the player is on, for the statistics: leaving the guide battle reports
/// it as the failed mission.
/// </summary>
public class LogController
{
    #region field attribute

    private int _curStep;

    /// <summary>
    /// The number of the guide step now shown (1 for the first step).
    /// </summary>
    public int CurStep
    {
        get { return _curStep; }
        set
        {
            _curStep = value;
            Logger.Log("新手引导步骤：" + value);
        }
    }

    #endregion
}
