using UnityEngine;

/// <summary>
/// The marks on the guide battle's map: the points the player aims at, left and right of the
/// player's tank, in the control-mode step.
/// </summary>
public class NewbieGuideBattleMapController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// How far from the player's tank the aim points stand.
    /// </summary>
    private const float AimPointDistance = 30f;

    private Transform _aimPointLeft;
    private Transform _aimPointRight;
    private Transform _currentAimPoint;

    /// <summary>
    /// The aim point now shown; null while none is.
    /// </summary>
    public Transform CurrentAimPoint
    {
        get { return _currentAimPoint; }
    }

    #endregion

    #region method

    /// <summary>
    /// Places the two aim points left and right of the tank, both hidden.
    /// </summary>
    public void Init(Transform playerContainer)
    {
        _aimPointLeft = createAimPoint("ModeOperationLeft", playerContainer.position - playerContainer.right * AimPointDistance);
        _aimPointRight = createAimPoint("ModeOperationRight", playerContainer.position + playerContainer.right * AimPointDistance);
    }

    private Transform createAimPoint(string pointName, Vector3 position)
    {
        Transform point = new GameObject(pointName).transform;
        point.parent = transform;
        point.position = position;
        point.gameObject.SetActive(false);
        return point;
    }

    /// <summary>
    /// Shows the given aim point and hides the other.
    /// </summary>
    public void ShowAimPoint(NewbieGuideAimPoint aimPoint)
    {
        _currentAimPoint = aimPoint == NewbieGuideAimPoint.ModeOperationLeft ? _aimPointLeft : _aimPointRight;
        _aimPointLeft.gameObject.SetActive(_currentAimPoint == _aimPointLeft);
        _aimPointRight.gameObject.SetActive(_currentAimPoint == _aimPointRight);
    }

    #endregion
}
