/*
 * Shows a 2D damage or heal number. Play clears the label and refills it by message type, hooks
 * the TweenPosition's finish to self-destruction, and restarts every UITweener on the object.
 * While the tweens run, Update keeps the x position locked to FollowTrans plus FollowXOffset.
 */
using UnityEngine;

public class BloodMessage : MonoBehaviour {
    private UILabel _lblText;

    private TweenPosition _tp;
    public Transform FollowTrans;

    public float FollowXOffset = 200;
    private bool _isFinish;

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
        _lblText = transform.FindChild("lblValue").GetComponent<UILabel>();
        _lblText.text = string.Empty;

        _tp = transform.GetComponent<TweenPosition>();
        // EventDelegate.Set replaces any earlier finish handlers, so replaying the message does
        // not stack them.
        EventDelegate.Set(_tp.onFinished, onFinish);

        UITweener[] tweeners = transform.GetComponents<UITweener>();
        foreach(UITweener ut in tweeners)
        {
            ut.ResetToBeginning();
            ut.PlayForward();
        }

        // None and unlisted types leave the label empty; damage types prefix "-" to BloodValue as
        // given.
        switch (BloodMessageType)
        {
            case BloodMessageType.Normal:
            case BloodMessageType.FrontAmor:
            case BloodMessageType.SideAmor:
            case BloodMessageType.BackAmor:
                _lblText.text = "-" + BloodValue;
                break;
            case BloodMessageType.Baoji:
                UILabel lblBaoji = transform.FindChild("lblBaoji").GetComponent<UILabel>();
                lblBaoji.text = Extensions.Translate("Label_BaoJi1");
                _lblText.text = "-" + BloodValue;
                break;
            case BloodMessageType.Jiaxue:
                _lblText.text = "+" + BloodValue;
                break;
            default:
                break;
        }
    }

    void Update()
    {
        // Only x is overridden, so y and z stay with the tweens. A missing or destroyed
        // FollowTrans stops the following.
        if(!_isFinish && FollowTrans)
        {
            Vector3 localPos = transform.localPosition;
            localPos.x = FollowTrans.localPosition.x + FollowXOffset;
            transform.localPosition = localPos;
        }
    }

    private void onFinish()
    {
        _isFinish = true;
        Destroy(this.gameObject); 
    }
}
