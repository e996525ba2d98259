using UnityEngine;

/// <summary>
/// The cab switch; its click goes to StartCutScene.CheckTumbler.
/// </summary>
public class Tumbler : MonoBehaviour
{
    public static Tumbler Instance;
    public UITweener tween;

    void Awake()
    {
        Instance = this;
    }

    public void Reset()
    {
        tween.ResetToBeginning();
    }
}
