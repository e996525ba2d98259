/*
 * Each frame it sets the speed bar to the player's speed over max speed, so 0.7 means 70% of top
 * speed, and compares it with the recommended bar, which RecomendationMove sets to recommendSpeed.
 */
using UnityEngine;

/// <summary>
/// Feeds the speed bar and gives one ticket a run for going over the recommended speed.
/// </summary>
public class TrainSpeedControlManager : MonoBehaviour
{
    public static TrainSpeedControlManager Instance;
    public bool ticketForOut;
    public float recommendSpeed = 0.7f;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        TrainController controller = Train.player.trainController;
        HelpSpeedUI.Instance.CurrentSpeed.value = controller.speed / controller.maxSpeed;
        HelpSpeedUI.Instance.StopHelp();
        // ticketForOut stays true once set, so later overspeeding adds no ticket until the flag is
        // cleared.
        if (!ticketForOut && HelpSpeedUI.Instance.CurrentSpeed.value > HelpSpeedUI.Instance.RecommendSpeed.value)
        {
            ticketForOut = true;
            GameController.Instance.tickets++;
            ChooseWindow.Instance.numTickets++;
            SoundPlayer.Instance.Play("speed_ticket");
        }
    }

    public void RecomendationMove()
    {
        HelpSpeedUI.Instance.RecommendSpeed.value = recommendSpeed;
    }
}
