using UnityEngine;

public class UIDoorsButton : MonoBehaviour
{
    public static bool lockedDoors;
    public GameObject button;

    void Awake()
    {
        lockedDoors = false;
    }

    void Update()
    {
        // Locked on departure; unlocked once the train has come to a stop at the next station.
        if (lockedDoors && !GameController.Instance.moveTrain && GameController.Instance.IsTrainStopped
            && Train.player.currentStation)
        {
            lockedDoors = false;
        }
        button.SetActive(!lockedDoors);
    }
}
