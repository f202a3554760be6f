using UnityEngine;

/// <summary>
/// One item on the battle's item bar: the equipped prop it uses.
/// </summary>
public class UIDaojvItemInfo : MonoBehaviour
{
    #region field attribute

    private IProp _equippedPropInfo;

    public IProp EquippedPropInfo
    {
        get { return _equippedPropInfo; }
        set { _equippedPropInfo = value; }
    }

    #endregion
}
