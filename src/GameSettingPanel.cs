/*
 * Connects the music and sound sliders to UserSettings. The slider handlers store the volume and
 * mark the channel enabled only when it is above zero. The mute buttons switch a slider between
 * zero and its remembered value and then save through the same handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingPanel : MonoBehaviour
{
    public UISlider Music;
    public UISlider Sound;

    private float prevValueMus;
    private float prevValueSound;

    void Start()
    {
        Music.value = UserSettings.MusicVolume;
        Sound.value = UserSettings.SoundVolume;
        // Previous values are what the mute buttons restore.
        prevValueMus = Music.value;
        prevValueSound = Sound.value;

        Music.ForceUpdate();
        Sound.ForceUpdate();
    }

    void Update()
    {
    }

    public void SetSoundVolume()
    {
        UserSettings.SetSoundVolume(Sound.value);

        // The enabled flag follows the volume, so dragging the slider to 0 also disables sound.
        if (Sound.value > 0)
        {
            UserSettings.SetSoundEnabled(true);
        }
        else
        {
            UserSettings.SetSoundEnabled(false);
        }
    }

    public void SetMusicVolume()
    {
        UserSettings.SetMusicVolume(Music.value);
        if (Music.value > 0)
        {
            UserSettings.SetMusicEnabled(true);
        }
        else
        {
            UserSettings.SetMusicEnabled(false);
        }
    }

    public void SoundButtonClick()
    {
        // Mute changes only the slider, so the setter call is needed to save the new value.
        Mute(Sound, ref prevValueSound);
        SetSoundVolume();
    }

    public void MusicButtonClick()
    {
        Mute(Music, ref prevValueMus);
        SetMusicVolume();
    }

    // Mutes the slider, keeping its value, or gives the kept value back.
    private void Mute(UISlider slider, ref float prevValue)
    {
        // For example, 0.7 is kept and the slider goes to 0; the next click puts 0.7 back.
        if (slider.value > 0)
        {
            prevValue = slider.value;
            slider.value = 0;
        }
        else
        {
            slider.value = prevValue;
        }
    }
}
