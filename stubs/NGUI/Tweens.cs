// Stand-in for NGUI's tweens: they run in Update on the player loop's time and fire onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public static UITweener current;

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float _factor;
    private float _direction = 1f;
    private float _startAt = -1f;

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        _direction = forward ? 1f : -1f;
        _startAt = Time.time + delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        _factor = _direction > 0f ? 0f : 1f;
        Sample(_factor, false);
    }

    /// <summary>
    /// NGUI runs the factor through the tween's method and animationCurve first; here the clamped
    /// factor goes straight to OnUpdate, so every tween is linear.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected virtual void Update()
    {
        if (_startAt < 0f) _startAt = Time.time + delay;
        if (Time.time < _startAt) return;
        // NGUI tweens ignore the time scale by default and step by real time, while this stub
        // always steps by Time.deltaTime, so a zero time scale halts it.
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        _factor += step * _direction;
        if (style == Style.Loop && _factor > 1f) _factor -= 1f;
        else if (style == Style.PingPong && (_factor > 1f || _factor < 0f))
        {
            _factor = Mathf.Clamp01(_factor);
            _direction = -_direction;
        }
        bool finished = style == Style.Once && (_factor >= 1f || _factor <= 0f);
        Sample(_factor, finished);
        if (!finished) return;
        _factor = Mathf.Clamp01(_factor);
        enabled = false;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace) transform.position = value;
            else transform.localPosition = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}
