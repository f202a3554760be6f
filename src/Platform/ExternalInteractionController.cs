/*
 * Builds the platform caller and listener when the component wakes, and starts platform
 * initialisation once Start runs. On Android,
 * AndroidExternalCaller.BuildPlatformExternalController hands both back through a callback;
 * elsewhere the SDK-less caller is paired with a listener component added to this GameObject.
 * Other code reaches them through the two read-only properties.
 */
using UnityEngine;

/// <summary>
/// 与外部系统（渠道 SDK）的交互：启动时按平台建立调用者和监听者，并开始平台初始化
/// </summary>
public class ExternalInteractionController : MonoBehaviour
{
    #region field attribute

    private IExternalCaller _externalCaller;
    private IExternalListener _externalListener;

    /// <summary>
    /// 游戏调用平台
    /// </summary>
    public IExternalCaller ExternalCaller
    {
        get { return _externalCaller; }
    }

    /// <summary>
    /// 平台回调游戏，挂在本 GameObject 上
    /// </summary>
    public IExternalListener ExternalListener
    {
        get { return _externalListener; }
    }

    #endregion

    #region unity

    private void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidExternalCaller.BuildPlatformExternalController(gameObject, (IExternalCaller caller, IExternalListener listener) =>
            {
                _externalCaller = caller;
                _externalListener = listener;
            });
        }
        else
        {
            // 其他平台没有渠道 SDK，用带量包基础的调用者和监听者
            _externalCaller = new AndroidEmptyExternalCaller();
            // Added as a component so the listener lives on this GameObject.
            _externalListener = gameObject.AddComponent<AndroidEmptyExternalListener>();
        }
    }

    /// <summary>
    /// 在 GameSystem 设好本控制器之后初始化平台，平台的 InitPlatform 会经它找到监听者
    /// </summary>
    private void Start()
    {
        // InitPlatform runs only if Awake produced a caller.
        if (_externalCaller != null)
        {
            _externalCaller.InitPlatform();
        }
    }

    #endregion
}
