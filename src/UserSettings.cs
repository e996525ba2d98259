/*
 * PlayerPrefs-backed music and sound settings: both volumes default to 1 and both switches default
 * to on when nothing is saved, and each setter saves at once. SoundPlayer multiplies its clip
 * volume by SoundVolume and plays nothing while SoundEnabled is false.
 */
using UnityEngine;

public static class UserSettings
{
    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat("musicVolume", 1f); }
    }

    public static float SoundVolume
    {
        get { return PlayerPrefs.GetFloat("soundVolume", 1f); }
    }

    public static bool MusicEnabled
    {
        // Any stored value other than 1 reads as off.
        get { return PlayerPrefs.GetInt("musicEnabled", 1) == 1; }
    }

    public static bool SoundEnabled
    {
        get { return PlayerPrefs.GetInt("soundEnabled", 1) == 1; }
    }

    public static void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("musicVolume", volume);
        PlayerPrefs.Save();
    }

    public static void SetSoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("soundVolume", volume);
        PlayerPrefs.Save();
    }

    public static void SetMusicEnabled(bool enabled)
    {
        PlayerPrefs.SetInt("musicEnabled", enabled ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void SetSoundEnabled(bool enabled)
    {
        PlayerPrefs.SetInt("soundEnabled", enabled ? 1 : 0);
        PlayerPrefs.Save();
    }
}
