/*
 * Decodes the chip library and forwards it to PlayerchipInfo. It reads two capacity integers, then
 * a count-prefixed run of chips through the inherited ReadChip. The three values are handed over
 * together in one call.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：芯片库（当前容量，最大容量，芯片列表）
/// </summary>
public class ScChipLibraryInfo : ScChipCommand
{
    private int _chipStoreMax;
    private int _chipMaxLimit;
    private List<chipStoreModel> _chipList;

    public override void ReadData()
    {
        _chipStoreMax = ReadInt();
        _chipMaxLimit = ReadInt();
        // A size of zero leaves _chipList empty but not null.
        int size = ReadInt();
        _chipList = new List<chipStoreModel>();
        for (int i = 0; i < size; i++)
        {
            _chipList.Add(ReadChip());
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerchipInfo.OnReceiveChipLibrary(_chipStoreMax, _chipMaxLimit, _chipList);
        return true;
    }
}
