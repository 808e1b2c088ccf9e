/*
 * Keeps one audio object alive across scenes, with sources for background music, button clicks and
 * cube rotation. Awake keeps the first instance and destroys later copies. Mute flags silence a
 * source without stopping its playback, Mute scales the global listener volume, and PlayButton and
 * PlayRotate start or stop the effect clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour
{
    bool isMute = false;

    public static AudioController instance;
    public AudioSource PlayBackGroundMusic;
    public AudioSource ButtonClick;
    public AudioSource RotateCube;

    /// <summary>
    /// The first instance is kept and carried across scene loads. Later copies are destroyed and
    /// leave instance unchanged.
    /// </summary>
    void Awake()
    {

        if (instance == null)
        { 

            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayBackGroundSound()
    {
        PlayBackGroundMusic.mute = false;
    }

    public void OffBackGroundSound()
    {
        PlayBackGroundMusic.mute = true;
    }

    /// <summary>
    /// Click and rotation sounds are muted and unmuted together as one sound-effects setting.
    /// </summary>
    public void PlayAnimationSound()
    {
        ButtonClick.mute = false;
        RotateCube.mute = false;
    }

    public void OffBackAnimationSound()
    {
       
        ButtonClick.mute = true;
        RotateCube.mute = true;
    }

    /// <summary>
    /// AudioListener.volume affects all audio at once. Called with no argument, this sets volume to
    /// 1.
    /// </summary>
    public void Mute(bool ismute = false)
    {
        isMute = ismute;

        if (isMute)
        {
            AudioListener.volume = 0.0f;
        }
        else
            AudioListener.volume = 1.0f;
    }

    public void PlayButton(bool on = true)
    {
        if (!on)
        {
            ButtonClick.Stop();
        }
        else
        {
            ButtonClick.Play();
        }
    }

    public void PlayRotate(bool on = true)
    {
        if (!on)
        {
            RotateCube.Stop();
        }
        else
        {
            RotateCube.Play();
        }
    }
}
