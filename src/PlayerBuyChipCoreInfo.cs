/*
 * Stores the next free chip purchase time and the remaining count toward a purple chip from a
 * server reply, then notifies OnChipBuyInfoChange when a listener is attached.
 */
using System;

public class PlayerBuyChipCoreInfo
{
    #region field attribute

    public Action OnChipBuyInfoChange;

    #endregion

    #region method

    public void OnReceiveChipBuyInfo(long nextFreeBuyTime, int remainTimesToGetPurpleChip)
    {
        this.NextFreeBuyTime = nextFreeBuyTime;
        this.RemainTimesToGetPurpleChip = remainTimesToGetPurpleChip;
        if (this.OnChipBuyInfoChange != null)
        {
            this.OnChipBuyInfoChange.Execute();
        }
    }

    #endregion

    #region property accessor

    public long NextFreeBuyTime { get; private set; }

    public int RemainTimesToGetPurpleChip { get; private set; }

    #endregion
}
