/*
 * A singleton that only exposes one tween for the sliders.
 */
using UnityEngine;

public class UITweenHelper : MonoBehaviour
{
    public static UITweenHelper Instance;
    public UITweener slidersTween;

    void Awake()
    {
        Instance = this;
    }
}
