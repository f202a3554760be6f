/*
 * Shows a floating damage or heal number in world space above a position. Play fills the label and
 * parents the object under the battle controller's bullet container at a fixed height. It also
 * picks random horizontal and vertical offset targets, plus one random curve each from the battle
 * controller's lists. Each LateUpdate advances a timer, moves the label along the two curves
 * toward those offsets, turns it to the camera's rotation and scales it with camera distance.
 * After two seconds the object destroys itself. Play must run first, because the curves are set
 * only there.
 */
using System;
using UnityEngine;

public class BloodMessage3D : MonoBehaviour {
    private UILabel _lblText;

    private AnimationCurve _offsetHCurve;
    private AnimationCurve _offsetVCurve;

    private Vector3 _bloodMessageStartPos;

    /// <summary>
    /// Seconds since Play. updateBloodMessage3D adds deltaTime on each call and destroys the object
    /// once this reaches _maxTime.
    /// </summary>
    private float _curTime;
    private float _maxTime = 2f;

    private float _offsetHMax = 15f;
    private float _offsetVMax = 30f;

    private float _offsetHMinPercent = 0.7f;
    private float _offsetVMinPercent = 0.7f;

    private float _curTargetHOffset;
    private float _curTargetVOffset;

	public void Play(Vector3 playerPos, BloodMessageType bloodMessageType, int bloodNum)
    {
        // Without both curve lists there is nothing to animate, so the message is removed at once.
        if (GameSystem.Instance.CurGameLevelInfo.BattleController.BloodMessageHOffsetCurveList == null 
            || GameSystem.Instance.CurGameLevelInfo.BattleController.BloodMessageVOffsetCurveList == null)
        {
            Destroy(gameObject);
            return;
        }

        initValues(bloodMessageType, bloodNum);

        Vector3 pos = playerPos;
        pos.y = 7f;
        _bloodMessageStartPos = pos;

        // Each percent lies between its min percent and 1. For example, 0.7 + 0.5 * 0.3 = 0.85
        // makes the horizontal target 0.85 * 15 = 12.75 units.
        float offsetHPercent = _offsetHMinPercent + UnityEngine.Random.Range(0f, 1f) * (1 - _offsetHMinPercent);
        float offsetVPercent = _offsetVMinPercent + UnityEngine.Random.Range(0f, 1f) * (1 - _offsetVMinPercent);

        // A random draw picks the horizontal sign, and a draw of exactly 0 counts as negative. The
        // vertical offset is always upward, between 21 and 30 units.
        _curTargetHOffset = (offsetHPercent * _offsetHMax) * (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1);
        _curTargetVOffset = offsetVPercent * _offsetVMax;

        // Gives the label widgets their own NGUI panel under this object.
        UIPanel panel = gameObject.AddComponent<UIPanel>();

        transform.parent = GameSystem.Instance.CurGameLevelInfo.BattleController.BulletContainer;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        transform.position = pos;

        int randomHCurveIndex = UnityEngine.Random.Range(0, GameSystem.Instance.CurGameLevelInfo.BattleController.BloodMessageHOffsetCurveList.Count);
        _offsetHCurve = GameSystem.Instance.CurGameLevelInfo.BattleController.BloodMessageHOffsetCurveList[randomHCurveIndex];

        int randomVCurveIndex = UnityEngine.Random.Range(0, GameSystem.Instance.CurGameLevelInfo.BattleController.BloodMessageVOffsetCurveList.Count);
        _offsetVCurve = GameSystem.Instance.CurGameLevelInfo.BattleController.BloodMessageVOffsetCurveList[randomVCurveIndex];

        // Runs once immediately, so the transform is placed in the same frame as Play rather than
        // waiting for the first LateUpdate.
        updateBloodMessage3D();
	}

    private void initValues(BloodMessageType bloodMessageType, int bloodNum)
    {
        // Tweens from the prefab are removed so that only the curves move the object.
        UITweener[] uts = transform.GetComponents<UITweener>();
        for (int i = 0; i < uts.Length; i++)
        {
            UnityEngine.Object.Destroy(uts[i]);
        }

        _lblText = transform.FindChild("lblValue").GetComponent<UILabel>();
        _lblText.text = string.Empty;

        switch (bloodMessageType)
        {
            case BloodMessageType.None:
                break;
            case BloodMessageType.Normal:
            case BloodMessageType.FrontAmor:
            case BloodMessageType.SideAmor:
            case BloodMessageType.BackAmor:
                _lblText.text = "-" + bloodNum;
                break;
            case BloodMessageType.Baoji:
                UILabel lblBaoji = transform.FindChild("lblBaoji").GetComponent<UILabel>();
                lblBaoji.text = Extensions.Translate("Label_BaoJi1");
                _lblText.text = "-" + bloodNum;
                break;
            case BloodMessageType.Jiaxue:
                _lblText.text = "+" + bloodNum;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so it reads the camera where it ends up this frame.
    /// </summary>
    void LateUpdate()
    {
        updateBloodMessage3D();
    }

    private void updateBloodMessage3D()
    {
        _curTime += Time.deltaTime;

        if (_curTime >= _maxTime)
        {
            UnityEngine.Object.Destroy(this.gameObject); 
            return;
        }

        Camera cam = GameSystem.Instance.CurGameLevelInfo.GetCurrentBattleControledCam();

        if (cam)
        {
            // progress runs from 0 toward 1 over the two seconds, and each curve value scales its
            // target offset. For example, a curve value of 0.5 with a target of 12.75 puts the
            // label 6.375 units along x.
            float progress = _curTime / _maxTime;

            float hValue =_offsetHCurve.Evaluate(progress);
            float vValue = _offsetVCurve.Evaluate(progress);

            float curHOffset = _curTargetHOffset * hValue;
            float curVOffset = _curTargetVOffset * vValue;

            Vector3 targetPos = _bloodMessageStartPos;
            targetPos.x += _curTargetHOffset * hValue;
            targetPos.y += _curTargetVOffset * vValue;

            transform.position = targetPos;

            Vector3 cameraPos = cam.transform.position;
            // The camera's height is matched to the label's, so the distance is measured in the
            // horizontal plane only.
            cameraPos.y = targetPos.y;

            // Copies the camera's rotation, combined with an Euler rotation of (0, 0, -1) degrees
            // from Vector3.back, so the label faces the same way as the view.
            Quaternion rot = cam.transform.rotation * Quaternion.Euler(Vector3.back);
            transform.rotation = rot;

            float dis = Vector3.Distance(targetPos, cameraPos);

            // Half the vertical field of view, converted from degrees to radians (57.2957795
            // degrees per radian).
            float fov = cam.fieldOfView / 2 / 57.2957795f;

            // Scale grows linearly with distance, which keeps the on-screen size about constant. A
            // 60-degree view gives tan(30°) ≈ 0.577, so at distance 20 the width is 11.55 and the
            // scale is 11.55 / 5 * 0.01 ≈ 0.023.
            float width = Mathf.Tan(fov) * dis;
            float drawWidth = width / 5 * 0.01f;

            transform.localScale = new Vector3(drawWidth, drawWidth, drawWidth);
        }
    }
}
