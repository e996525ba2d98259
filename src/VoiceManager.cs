/*
 * Shows or hides the voice button from isStation whenever VoiceButtonStatus is called.
 */
using UnityEngine;

public class VoiceManager : MonoBehaviour
{
    public static VoiceManager Instance;
    public bool isStation;
    public GameObject voiceButton;

    void Awake()
    {
        Instance = this;
    }

    public void VoiceButtonStatus()
    {
        voiceButton.SetActive(isStation);
    }
}
