/*
 * Adds no behaviour of its own; every hook is an empty virtual method of TechnologyBaseInfo.
 */
using UnityEngine;

public class ShieldTechnical : TechnologyBaseInfo
{

    #region Main
    #endregion
}
