/*
 * Drives the sound and music toggle buttons from two PlayerPrefs integers, where 1 means on. Start
 * applies the saved state. Each click plays the click sound, flips the stored value, then
 * reapplies it, which updates the button sprite and the AudioController mute flags.
 * AudioController.instance must already exist when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSounds : MonoBehaviour
{
    
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Sprite MusicdOn;
    public Sprite MusicOff;
    public Image SoundBtn;
    public Image MusicdBtn;

    public readonly string GAME_SOUND = "GAME_SOUND";
    public readonly string GAME_MUSIC = "GAME_MUSIC";

    void Start()
    {
        CheckSound();
        CheckMusic();
    }

    public void CheckSound()
    {
        // Any stored value other than 1 counts as off.
        int soundStatus = GetSound();
        if (soundStatus == 1)
        {
            SoundBtn.sprite = SoundOn;
            AudioController.instance.PlayAnimationSound();
        }
        else
        {
            SoundBtn.sprite = SoundOff;
            AudioController.instance.OffBackAnimationSound();
        }
    }

    public void CheckMusic()
    {
        int musicStatus = GetMusic();
        if (musicStatus == 1)
        {
            MusicdBtn.sprite = MusicdOn;
            AudioController.instance.PlayBackGroundSound();
        }
        else
        {
            MusicdBtn.sprite = MusicOff;
            AudioController.instance.OffBackGroundSound();
        }

    }

    public void OnSoundClick()
    {
        AudioController.instance.PlayButton(true);
        // The value is flipped before CheckSound so the sprite and mute flags reflect the new
        // state.
        ChangeSound();
        CheckSound();
    }

    public void OnMusicClick()
    {
        AudioController.instance.PlayButton(true);
        ChangeMusic();
        CheckMusic();
    }

    public int GetSound()
    {
        // A missing key reads as 0, so on first launch both sound and music start off.
        return PlayerPrefs.GetInt(GAME_SOUND);
    }

    public int GetMusic()
    {
        return PlayerPrefs.GetInt(GAME_MUSIC);
    }

    public void ChangeSound()
    {
        // 0 becomes 1, and any other value becomes 0.
        if (GetSound() == 0)
        {
            PlayerPrefs.SetInt(GAME_SOUND, 1);
        }
        else
            PlayerPrefs.SetInt(GAME_SOUND, 0);
    }

    public void ChangeMusic()
    {
        if (GetMusic() == 0)
        {
            PlayerPrefs.SetInt(GAME_MUSIC, 1);
        }
        else
            PlayerPrefs.SetInt(GAME_MUSIC, 0);
    }
}
