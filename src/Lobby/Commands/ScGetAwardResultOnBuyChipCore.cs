/*
 * Decodes the result of a chip draw. A result of 1 updates the player's chip data and draw status,
 * and the draw controller is told in every case. ReadData stops after the result code when it is
 * not 1, and Execut uses the same check to decide which receivers run.
 */
using System.Collections.Generic;

/// <summary>
/// 抽芯片（4201）的应答：结果为 1 时带抽取方式、新的抽取状态和抽到的芯片
/// </summary>
public class ScGetAwardResultOnBuyChipCore : ScChipCommand
{
    private int _result;
    private enumChipBuyType _buyType;
    private long _nextFreeBuyTime;
    private int _remainTimesToGetPurpleChip;
    /// <summary>
    /// The list is created with the field, so a failed result still hands an empty list, not null,
    /// to the UI.
    /// </summary>
    private List<ChipAwardInfo> _chipAwardList = new List<ChipAwardInfo>();

    public override void ReadData()
    {
        _result = ReadInt();
        // Returning here skips the remaining reads, so _buyType, the time and the count keep their
        // defaults.
        if (_result != 1)
        {
            return;
        }

        _buyType = (enumChipBuyType)ReadByte();
        _nextFreeBuyTime = ReadLong();
        _remainTimesToGetPurpleChip = ReadInt();
        int size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            _chipAwardList.Add(new ChipAwardInfo() { Chip = ReadChip() });
        }
    }

    public override bool Execut()
    {
        bool isSuccess = _result == 1;
        if (isSuccess)
        {
            GameSystem.Instance.PlayerInfo.PlayerchipInfo.OnReceiveAwardChip(_chipAwardList);
            GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.OnReceiveChipBuyInfo(_nextFreeBuyTime, _remainTimesToGetPurpleChip);
        }
        // This call runs on failure too. It then gets isSuccess false, the default _buyType and an
        // empty list.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.OnReceiveAwardChip(isSuccess, _buyType, _chipAwardList);
        return true;
    }
}
