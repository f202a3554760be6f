using UnityEngine;

/// <summary>
/// 瞄准按钮：点击在普通瞄准和中距离瞄准之间切换
/// </summary>
public class TankAimController : MonoBehaviour
{
    #region field attribute

    private AimMode _currentAimMode;

    public AimMode CurrentAimMode
    {
        get { return _currentAimMode; }
        set { _currentAimMode = value; }
    }

    #endregion

    #region method

    public void Init()
    {
        _currentAimMode = AimMode.NormalAim;
        UIEventListener.Get(gameObject).onClick = go =>
        {
            _currentAimMode = _currentAimMode == AimMode.NormalAim ? AimMode.MediumAim : AimMode.NormalAim;
        };
    }

    #endregion
}
