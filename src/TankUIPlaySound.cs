using UnityEngine;

/// <summary>
/// Plays sound of certain type on certain events.
/// </summary>
public class TankUIPlaySound : MonoBehaviour
{
    // Event that triggers the sound
    public enum PlayTrigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    // Trigger used to determine when to play the sound
    public PlayTrigger Trigger = PlayTrigger.OnClick;

    /// <summary>
    /// NGUI sends OnHover, OnPress and OnClick to this object. Each handler plays the sound only
    /// for its matching Trigger value.
    /// </summary>
    private void OnHover(bool isOver)
    {
        if (enabled)
        {
            if ((isOver && Trigger == PlayTrigger.OnMouseOver) || (!isOver && Trigger == PlayTrigger.OnMouseOut))
            {
                playButtonSound();
            }
        }
    }

    private void OnPress(bool isPressed)
    {
        if (enabled)
        {
            // One trigger value covers both edges of a press: OnPress fires on the way down,
            // OnRelease on the way up.
            if ((isPressed && Trigger == PlayTrigger.OnPress) || (!isPressed && Trigger == PlayTrigger.OnRelease))
            {
                playButtonSound();
            }
        }
    }

    private void OnClick()
    {
        if (enabled && Trigger == PlayTrigger.OnClick)
        {
            playButtonSound();

        }
    }
    
    /// <summary>
    /// Play the selected SoundMode with the selected parameters
    /// </summary>
    private void playButtonSound()
    {
        if (isCanPlay())
        {
            GameSystem.Instance.SoundManager.Play(SoundManager.SoundMode.ButtonClick);
        }
    }

    /// <summary>
    /// Check whether the button is enabled
    /// </summary>
    private bool isCanPlay()
    {
        // The local enabled hides the component's enabled property, so this.enabled is needed to
        // read the component.
        bool enabled = true;

        if (!this.enabled)
        {
            enabled = false;
        }

        // If script component attached, check UIButton
        UIButton button = this.GetComponent<UIButton>();
        // If a UIButton is present, its isEnabled overrides the component check. A disabled
        // component on an enabled button would still pass here, but every caller has already
        // tested enabled.
        if (button)
        {
            enabled = button.isEnabled;
        }

        return enabled;
    }
}
