/*
 * Shows and hides speed hint arrows. Each frame, the up arrow appears while the player train can
 * move, the current speed slider is below 0.2, and both visibleHelp and GameController.speedHelp
 * allow it; otherwise it is hidden. StopHelp shows the down arrow when current speed exceeds the
 * recommended speed by more than 0.001, and Reset hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpSpeedUI : MonoBehaviour
{
    public static HelpSpeedUI Instance;
    public Slider RecommendSpeed;
    public Slider CurrentSpeed;
    public UITexture Up;
    public UITexture Down;
    [HideInInspector]
    public bool visibleHelp;

    private void Start()
    {
        Instance = this;
        visibleHelp = true;
    }

    private void Update()
    {
        if (Train.player.canMove)
        {
            if (CurrentSpeed.value < 0.2f)
            {
                GoHelp();
            }
            else
            { 
                Up.enabled = false;
            }
        }
        else
        {
            Up.enabled = false;
        }
    }

    public void GoHelp()
    {
        if (visibleHelp && GameController.Instance.speedHelp)
        {
            Up.enabled = true;
        }
    }

    public void StopHelp()
    {
        if (CurrentSpeed.value - RecommendSpeed.value > 0.001f)
        {
            Down.enabled = true;
        }
        else
        {
            Down.enabled = false;
        }
    }

    public void Reset()
    {
        Down.enabled = false;
    }
}
