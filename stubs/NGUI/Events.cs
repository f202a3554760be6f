// Stand-in for NGUI's events: EventDelegate lists, UIEventListener, and UICamera.Notify, which the
// host and the tests use to press a button (UIClick.Click): the OnClick message reaches the
// object's components, its listener and its button's onClick. UIClick.Press and UIClick.Drag send
// a touch's press, release and drag delta (OnPress, OnDrag) as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public bool oneShot;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    public bool Execute()
    {
        if (_callback == null) return false;
        _callback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            del.Execute();
            if (del.oneShot) list.Remove(del);
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate del in list)
        {
            if (del._callback == callback) return del;
        }
        var added = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(added);
        return added;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

public class UICamera : MonoBehaviour
{
    public static GameObject currentTouch;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        // A touch reaches only an enabled collider: a disabled button or collider takes none.
        if (go != null && go.activeInHierarchy && !System.Array.Exists(go.GetComponents<UIButton>(), b => !b.colliderEnabled) && !System.Array.Exists(go.GetComponents<Collider2D>(), c => !c.enabled))
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>Not an NGUI type: the click helper of the stand-in. A press, a release and a click, as a touch on the object's collider would send them.</summary>
public static class UIClick
{
    public static void Click(GameObject go)
    {
        UICamera.currentTouch = go;
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
        UICamera.currentTouch = null;
    }

    /// <summary>A touch pressed on the object (true) or released (false): NGUI's OnPress.</summary>
    public static void Press(GameObject go, bool isPressed)
    {
        UICamera.Notify(go, "OnPress", isPressed);
    }

    /// <summary>The pressed touch moved by delta pixels: NGUI's OnDrag to the pressed object.</summary>
    public static void Drag(GameObject go, Vector2 delta)
    {
        UICamera.Notify(go, "OnDrag", delta);
    }
}
