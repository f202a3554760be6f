// Stand-in for NGUI's widgets: each keeps its state (text, sprite, colour, alpha, depth, size,
// toggle, input, popup, progress) and fires its change events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect r = t.gameObject.GetComponents<UIRect>().Length > 0 ? t.gameObject.GetComponents<UIRect>()[0] : null;
                if (r != null) return r;
            }
            return null;
        }
    }
}

public class UIWidget : UIRect
{
    private Color _color = Color.white;

    public int depth;
    public int width = 100;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public override float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public virtual Texture mainTexture { get; set; }

}

public class UILabel : UIWidget
{
    /// <summary>The game's font hook: asked for a font when a label wakes.</summary>
    public static System.Func<UILabel, Font> OnInitFont;

    private string _text = "";

    public Font trueTypeFont;

    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }

    protected virtual void Awake()
    {
        Font font = OnInitFont != null ? OnInitFont(this) : null;
        if (font != null) trueTypeFont = font;
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public override Texture mainTexture { get; set; }
}

public class UIPanel : UIRect
{
    private float _alpha = 1f;

    public int depth;

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }

    /// <summary>The size of the panel's view: the stand-in clips nothing, so the screen's.</summary>
    public Vector2 GetViewSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    private bool _isEnabled = true;

    public bool isEnabled
    {
        get { return _isEnabled && enabled; }
        set { _isEnabled = value; }
    }

    /// <summary>NGUI's isEnabled setter turns the button's collider on or off (disabling the component does not).</summary>
    internal bool colliderEnabled
    {
        get { return _isEnabled; }
    }

    private void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public static readonly List<UIToggle> list = new List<UIToggle>();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int group;
    private bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (_value == value) return;
            // Checking one toggle of a group unchecks the other enabled ones.
            if (value && group != 0)
            {
                foreach (UIToggle other in list.ToArray())
                {
                    if (other != this && other && other.group == group) other.value = false;
                }
            }
            _value = value;
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void OnClick()
    {
        if (enabled) value = group != 0 || !value;
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UILabel label;
    private string _value = "";

    public string value
    {
        get { return _value; }
        // NGUI's UIInput cuts the value to its characterLimit and applies its validation when set,
        // but this stub stores any string as given, with null stored as an empty string.
        set
        {
            if (_value == (value ?? "")) return;
            _value = value ?? "";
            if (label != null) label.text = _value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string _value;

    public string value
    {
        get { return _value; }
        set
        {
            if (_value == value) return;
            _value = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIWidget foregroundWidget;
    private float _value = 1f;

    public float value
    {
        get { return _value; }
        // NGUI's setter also updates foregroundWidget to show the new value, but this stub only
        // stores the clamped value and fires onChange, and never touches foregroundWidget.
        set
        {
            float v = Mathf.Clamp01(value);
            if (_value == v) return;
            _value = v;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UILocalize : MonoBehaviour
{
}
