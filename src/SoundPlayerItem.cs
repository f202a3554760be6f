/*
 * Starts its AudioSource on Start and replays it each time the object is re-enabled after that
 * first start.
 */
using UnityEngine;

public class SoundPlayerItem : MonoBehaviour 
{
    private bool _isAudioPlaying;

    void Start()
    {
        if (this.audio)
        {
            this.audio.Play();
            _isAudioPlaying = true;
        }
    }

    void OnEnable()
    {
        if (this.audio && _isAudioPlaying)
        {
            this.audio.Play();
        }
    }
}
