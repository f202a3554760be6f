/*
 * Third-person battle camera. BuildCamTarget sets the unit to follow and snaps to it at once, and
 * LateUpdate repeats the same placement every frame after the units have moved, so the camera
 * keeps up with the tank.
 */
using UnityEngine;

/// <summary>
/// 战斗相机：跟在目标坦克的后上方，看向坦克
/// </summary>
public class CamController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 相机在目标后上方的偏移（目标的本地坐标）
    /// </summary>
    private static readonly Vector3 FollowOffset = new Vector3(0f, 8f, -14f);

    private UserBattleBaseInfo _target;
    private Camera _mediumAimCamera;
    private bool _isN2Oing;

    /// <summary>
    /// 中距离瞄准时用的相机
    /// </summary>
    public Camera MediumAimCamera
    {
        get
        {
            if (!_mediumAimCamera)
            {
                _mediumAimCamera = transform.Find("MediumAimCamera").GetComponent<Camera>();
            }
            return _mediumAimCamera;
        }
    }

    /// <summary>
    /// 是否正在加速（氮气）
    /// </summary>
    public bool IsN2Oing
    {
        get { return _isN2Oing; }
        set { _isN2Oing = value; }
    }

    #endregion

    #region method

    /// <summary>
    /// 设置跟随的目标并立即移到它身后
    /// </summary>
    public void BuildCamTarget(UserBattleBaseInfo target)
    {
        _target = target;
        follow();
    }

    private void LateUpdate()
    {
        if (_target)
        {
            follow();
        }
    }

    private void follow()
    {
        Transform targetContainer = _target.PlayerContainer;
        // The offset is in the target container's local space, so the camera turns with the tank,
        // 8 up and 14 behind its local forward, scaled by the container's scale.
        transform.position = targetContainer.TransformPoint(FollowOffset);
        transform.LookAt(targetContainer);
    }

    #endregion
}
