/*
 * Plays named clips once on one shared AudioSource, with the volume scaled by the saved sound
 * volume; an unknown name or disabled sound plays nothing.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;
    public AudioSource source;
    public AudioClip[] clips;

    void Awake()
    {
        Instance = this;
    }

    public void Play(string clipName)
    {
        Play(clipName, 1f);
    }

    public void Play(string clipName, float volume)
    {
        AudioClip clip = System.Array.Find(clips, c => c != null && c.name == clipName);
        if (clip != null && UserSettings.SoundEnabled)
        {
            // At volume 0.5 and a saved volume of 0.8, the clip plays at 0.4.
            source.PlayOneShot(clip, volume * UserSettings.SoundVolume);
        }
    }

    public void PlayClick()
    {
        Play("click");
    }
}
