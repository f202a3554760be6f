/*
 * Builds the global UI layer in Start. It finds the camera and adds the notice, dialog-window and
 * wait-loading controllers as components on fixed child objects. The read-only properties expose
 * them and return null until Start has run.
 */
using UnityEngine;

public class GlobalUIWindowController : MonoBehaviour
{
    private SystemNoticeController _systemNoticeController;

    private WindowController _windowController;

    private UIWaitLoadingController _UIWaitLoadingController;

    private Camera _globalUICamera;


    public SystemNoticeController SystemNoticeController
    {
        get
        {
            return _systemNoticeController;
        }
    }

    public WindowController WindowController
    {
        get
        {
            return _windowController;
        }
    }

    public UIWaitLoadingController UIWaitLoadingController
    {
        get
        {
            return _UIWaitLoadingController;
        }
    }

    public Camera GlobalUICamera
    {
        get
        {
            return _globalUICamera;
        }
    }

    private void Start()
    {
        _globalUICamera = transform.Find("Camera").GetComponent<Camera>();

        _systemNoticeController = this.transform.Find("Camera/AnchorTop/SystemNoticeWindowController").gameObject.AddComponent<SystemNoticeController>();
        _systemNoticeController.Init();

        //以免对象为空 这里初始化一下SystemActivityMarqueeManager
        GameSystem.Instance.GameBaseController.SystemActivityMarqueeManager.Init();
        _windowController = this.transform.Find("Camera/AnchorCenter/Panel/WindowController").gameObject.AddComponent<WindowController>();

        _UIWaitLoadingController=this.transform.Find("Camera/AnchorCenter/Panel/WindowController/LoadingWindow").gameObject.AddComponent<UIWaitLoadingController>();
        // The loading window is switched off before its Init, so it starts hidden.
        _UIWaitLoadingController.gameObject.SetActive(false);
        _UIWaitLoadingController.Init();
        
    }
}
