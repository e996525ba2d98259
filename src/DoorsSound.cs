/*
 * Plays the door opening and closing sounds by clip name through the SoundPlayer singleton.
 */
using UnityEngine;

public class DoorsSound : MonoBehaviour
{
    public static DoorsSound Instance;

    void Awake()
    {
        Instance = this;
    }

    public void PlayOpen()
    {
        SoundPlayer.Instance.Play("dooropen");
    }

    public void PlayClose()
    {
        SoundPlayer.Instance.Play("doorclose");
    }
}
