using UnityEngine;

/// <summary>
/// The throttle lever on GameController.Handle.
/// </summary>
public class UISpeedLeveler : MonoBehaviour
{
    public static bool autobotMode;
    public UISlider lever;

    void Update()
    {
        TrainUserControls controls = Train.player.trainUserController;
        controls.vertical = autobotMode ? 1f : lever.value;
        if (controls.vertical > 0)
        {
            TrainUserControls.enableOtherCams = true;
            // After a stop the brakes are released once the doors allow moving again.
            if (GameController.Instance.moveTrain)
            {
                GameController.Instance.StartTrain();
            }
        }
    }
}
