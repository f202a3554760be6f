/*
 * Displays a damage or heal number on the battle hub's 2D UI, pinned over a 3D world point. Play
 * fills the label, wraps this object in a new container under the hub's OtherBloodUI and tweens it
 * upward inside that container. Each LateUpdate projects BloodStartPos from the battle camera to
 * the hub camera and moves the container there, so the tracking and the tween combine. Finishing
 * the tween destroys the container together with this object.
 */
using UnityEngine;

public class BloodMessageScene2D : MonoBehaviour
{
    public Vector3 BloodStartPos;
    private UILabel _lblText;

    /// <summary>
    /// Parent created in Play. Its world position tracks the character, while this object's local
    /// position carries the rise.
    /// </summary>
    private GameObject _container;

    private float _followXOffset = 100f;

    public BloodMessageType BloodMessageType
    {
        get;
        set;
    }

    public int BloodValue
    {
        get;
        set;
    }

    public void Play()
    {
        initValues();

        _container = new GameObject("BloodMessageBattleScene");

        _container.transform.parent = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.OtherBloodUI;
        _container.transform.localScale = Vector3.one;
        _container.transform.localRotation = Quaternion.identity;

        Vector3 startPos = new Vector3(100f, 0, 0);

        transform.parent = _container.transform;
        transform.localPosition = startPos;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);

        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp)
        {
            EventDelegate.Set(tp.onFinished, onFinish);

            tp.worldSpace = false;
            tp.@from = startPos;
            // The rise goes along up by _followXOffset, from (100, 0, 0) to (100, 100, 0) in
            // container space.
            tp.to = (startPos + Vector3.up * _followXOffset);
            tp.PlayForward();
        }
    }

    private void onFinish()
    {
        // Destroying the container also removes this object, since it is the container's child.
        Destroy(_container);
    }

    private void initValues()
    {
        _lblText = transform.FindChild("lblValue").GetComponent<UILabel>();
        _lblText.text = string.Empty;

        switch (BloodMessageType)
        {
            case BloodMessageType.None:
                break;
            case BloodMessageType.Normal:
            case BloodMessageType.FrontAmor:
            case BloodMessageType.SideAmor:
            case BloodMessageType.BackAmor:
                // Mathf.Abs makes the type alone decide the sign. For example, Normal with -35
                // shows "-35", and Jiaxue with -35 shows "+35".
                _lblText.text = "-" + Mathf.Abs(BloodValue);
                break;
            case BloodMessageType.Baoji:
                UILabel lblBaoji = transform.FindChild("lblBaoji").GetComponent<UILabel>();
                lblBaoji.text = Extensions.Translate("Label_BaoJi1");
                _lblText.text = "-" + Mathf.Abs(BloodValue);
                break;
            case BloodMessageType.Jiaxue:
                _lblText.text = "+" + Mathf.Abs(BloodValue);
                break;
            default:
                break;
        }
    }

    void LateUpdate()
    {
        // Before Play, and after the container is destroyed, there is nothing to position.
        if (_container)
        {
            Camera cam = GameSystem.Instance.CurGameLevelInfo.GetCurrentBattleControledCam();

            if (cam)
            {
                Vector3 camForward = cam.transform.forward;

                // A positive dot product means BloodStartPos lies in front of the battle camera;
                // only then is its projection used.
                if (Vector3.Dot(camForward, (BloodStartPos - cam.transform.position).normalized) > 0)
                {
                    // Projects a point at the fixed height 7 over the character's x and z. The
                    // depth is dropped so only the screen x and y reach the hub camera, which maps
                    // them back into hub space.
                    Vector3 bloodStartPos = new Vector3(BloodStartPos.x, 7f, BloodStartPos.z);

                    Vector3 char2DPos = cam.WorldToScreenPoint(bloodStartPos);
                    char2DPos = new Vector3(char2DPos.x, char2DPos.y, 0);

                    Vector3 hub3DPos = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.CameraGameBattleHub.ScreenToWorldPoint(char2DPos);

                    _container.transform.position = hub3DPos;
                }
                else
                {
                    // Moves the container far outside the view instead of deactivating it, so the
                    // tween keeps running.
                    _container.transform.position = new Vector3(100000, 100000, 0);
                }
            }
        }
    }
}
