/*
 * Each time the object is enabled, sets RenderQueue on the material of every child renderer,
 * including inactive ones. It then calls OnSetRenderQueueComplete.
 */
using System;
using UnityEngine;

/// <summary>
/// 启用时把下面的特效渲染顺序设到界面之上，设好后通知
/// </summary>
public class RenderQueueManager : MonoBehaviour
{
    #region field attribute

    public int RenderQueue = 3100;

    /// <summary>
    /// 渲染顺序设好后调用
    /// </summary>
    public Action OnSetRenderQueueComplete;

    #endregion

    #region unity

    private void OnEnable()
    {
        foreach (Renderer effectRenderer in GetComponentsInChildren<Renderer>(true))
        {
            effectRenderer.material.renderQueue = RenderQueue;
        }
        OnSetRenderQueueComplete.Execute();
    }

    #endregion
}
