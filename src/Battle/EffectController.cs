/*
 * Plays a visual effect for a fixed one second, then calls the OnDestroy callback and, unless told
 * otherwise, destroys its own GameObject. Play can be called directly or on Start when
 * IsPlayOnStart was set before Start ran.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 特效：播放一段时间后结束，结束时回调 OnDestroy，自动销毁的特效随后销毁自己
/// </summary>
public class EffectController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 特效播放的时长（秒）
    /// </summary>
    private const float EffectTime = 1f;

    private bool _isPlayOnStart;
    /// <summary>
    /// Defaults to true, so an effect removes itself unless a caller turns this off, for example to
    /// reuse it.
    /// </summary>
    private bool _isAutoDestroy = true;
    private Action<EffectController> _onDestroy;

    /// <summary>
    /// 启用时自动播放
    /// </summary>
    public bool IsPlayOnStart
    {
        get { return _isPlayOnStart; }
        set { _isPlayOnStart = value; }
    }

    /// <summary>
    /// 播放结束后销毁自己
    /// </summary>
    public bool IsAutoDestroy
    {
        get { return _isAutoDestroy; }
        set { _isAutoDestroy = value; }
    }

    /// <summary>
    /// 播放结束的回调
    /// </summary>
    public Action<EffectController> OnDestroy
    {
        get { return _onDestroy; }
        set { _onDestroy = value; }
    }

    #endregion

    #region method

    private void Start()
    {
        if (_isPlayOnStart)
        {
            Play();
        }
    }

    public void Play()
    {
        gameObject.SetActive(true);
        // Replaying restarts the one-second timer, so only the last Play decides when the effect
        // ends.
        StopAllCoroutines();
        StartCoroutine(waitPlayEnd());
    }

    private IEnumerator waitPlayEnd()
    {
        yield return new WaitForSeconds(EffectTime);
        // The callback runs before any destroy, so it still gets a live object.
        _onDestroy.Execute(this);
        // With auto destroy off, the object stays active after the callback; hiding or reusing it
        // is left to the caller.
        if (_isAutoDestroy)
        {
            Destroy(gameObject);
        }
    }

    #endregion
}
